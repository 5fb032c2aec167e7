using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's row of scores for the current course: name, the score of each hole, and the total.
/// </summary>
public class ParBoard : MonoBehaviour
{
    public bool ShowTotalScores = false;
    public Text PlayerNameText;
    public Text ScoresText;
    public Text TotalScoreText;
    public GameObject Highlight;

    public void HighlightPlayer(bool highlight)
    {
        Highlight.SetActive(highlight);
    }

    public void SetColorHighlight(Color color)
    {
        PlayerNameText.color = color;
        TotalScoreText.color = color;
    }

    /// <summary>
    /// Holes without a score show "-"; secret holes are left out.
    /// </summary>
    public void UpdateForPlayer(PlayerInfo player)
    {
        PlayerNameText.text = player.PlayerName;

        List<string> scores = new List<string>();
        HoleData[] holes = GameScene.CurrentCourse.Holes;
        for (int i = 0; i < holes.Length; i++)
        {
            if (!holes[i].IsSecret)
                scores.Add(player.ChampionshipScores[i] > 0 ? player.ChampionshipScores[i].ToString() : "-");
        }
        ScoresText.text = string.Join(" ", scores);

        TotalScoreText.gameObject.SetActive(ShowTotalScores);
        TotalScoreText.text = player.TotalScore.ToString();
    }
}
