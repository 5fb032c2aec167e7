/*
 * Plays the first hole in free play and checks the win screen, then that the best score is read
 * back from the saved preferences.
 */
using UnityEngine;
using Xunit;

public class FreePlayTests
{
    [Fact]
    public void HoleCountsStrokesShowsTheWinScreenAndKeepsTheBestScore()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        Assert.Equal("Par 3", view.ParText.text);
        Assert.Equal("Greenfields - Hole 1", view.TitleText.text);

        Game.PlayHole(3);

        Assert.Equal("3", view.ScoreText.text);
        Assert.True(view.WinUI.activeSelf);
        Assert.Equal("Par", view.ScoreHeaderText.text);
        Assert.Equal("+0", view.ScoreDiffText.text);
        // Three strokes on this par 3 are expected to earn two stars.
        Assert.Equal(2, Game.StarsShown(view));
        Assert.Equal("2", view.TotalStars.text);
        Assert.True(view.NewBestBlock.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // A restart reads the PlayerPrefs file again.
        Game.Course.Holes[0].BestScore = 0;
        PlayerPrefs.Path = PlayerPrefs.Path;
        // The 0 set just before must be replaced by the saved 3.
        PlayerData.Load();
        Assert.Equal(3, Game.Course.Holes[0].BestScore);
    }
}
