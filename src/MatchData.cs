using System.Linq;
using System.Text;
using TurnBased;

/// <summary>
/// An online match as the game sees it. The match data holds one text line per participant, with that
/// participant's score of each hole comma-separated (0 for not played), at the hole's index in the course.
/// </summary>
public class MatchData
{
    public class Turn
    {
        public int Score;
    }

    public class PlayerTurns
    {
        public Turn[] Turns;
    }

    public Match Match;
    public PlayerTurns[] PlayerData;

    /// <summary>
    /// Decodes the scores and copies them, with each player's total, into the game's players.
    /// </summary>
    public MatchData(Match match)
    {
        Match = match;
        string[] lines = Encoding.UTF8.GetString(match.Data).Split('\n');
        PlayerData = new PlayerTurns[match.Participants.Count];

        for (int i = 0; i < PlayerData.Length; i++)
        {
            string[] scores = i < lines.Length ? lines[i].Split(',') : new string[0];
            PlayerData[i] = new PlayerTurns { Turns = new Turn[PlayerInfo.MaxHolesPerCourse] };

            for (int hole = 0; hole < PlayerInfo.MaxHolesPerCourse; hole++)
            {
                int score;
                int.TryParse(hole < scores.Length ? scores[hole] : "", out score);
                PlayerData[i].Turns[hole] = new Turn { Score = score };
                GameScene.Players[i].ChampionshipScores[hole] = score;
            }
            GameScene.Players[i].TotalScore = PlayerData[i].Turns.Sum(turn => turn.Score);
        }
    }

    public int LocalPlayerIdx
    {
        get { return Match.Participants.IndexOf(Match.LocalParticipant); }
    }

    public int OpponentPlayerIdx
    {
        get { return 1 - LocalPlayerIdx; }
    }

    public bool IsLocalPlayerTurn
    {
        get { return Match.CurrentParticipant == Match.LocalParticipant; }
    }

    /// <summary>
    /// The hole the local player plays next, counted from 1: the one after the last hole they scored.
    /// </summary>
    public int NextHoleToPlay
    {
        get
        {
            Turn[] turns = PlayerData[LocalPlayerIdx].Turns;
            int next = turns.Length;
            while (next > 0 && turns[next - 1].Score == 0)
                next--;
            return next + 1;
        }
    }

    /// <summary>
    /// Stores the local player's score of this hole and hands the turn to the competitor.
    /// </summary>
    public void EndTurn()
    {
        PlayerData[LocalPlayerIdx].Turns[GameScene.HoleIndex].Score = GameScene.CurrentScore;
        string data = string.Join("\n", PlayerData.Select(player => string.Join(",", player.Turns.Select(turn => turn.Score))));
        Match.EndTurn(Encoding.UTF8.GetBytes(data), Match.Competitor);
    }
}
