/*
 * Checks the win screen's text and unlock groups for a score, and its header swap when the screen
 * turns. Each test loads the first hole and plays it with Game.PlayHole; the required-stars change
 * on the shared course is undone in a finally block.
 */
using UnityEngine;
using Xunit;

public class WinScreenTests
{
    [Fact]
    public void WinScreenNamesTheScoreTermAndWhatTheHoleUnlocked()
    {
        // Five stars unlock the next course, and the finally block restores 0.
        Game.Course.StarsRequired = 5;
        try
        {
            // The other two holes at par give 4 stars; a birdie here brings 7, and unlocks championship.
            InGameView view = Game.Load(Game.Course.Holes[0].Scene, () =>
            {
                Game.Course.Holes[1].BestScore = 4;
                Game.Course.Holes[2].BestScore = 3;
            });
            Game.PlayHole(2);

            // Two strokes on the par 3 first hole read as Birdie and -1.
            Assert.Equal("Birdie!", view.ScoreHeaderText.text);
            Assert.Equal("-1", view.ScoreDiffText.text);
            Assert.Equal(3, Game.StarsShown(view));
            Assert.Equal("7", view.TotalStars.text);
            Assert.True(view.ChampionshipUnlockedGroup.activeSelf);
            Assert.True(view.CourseUnlockedGroup.activeSelf);
            Assert.Equal("Greenfields", view.CourseUnlockedNameText.text);

            view = Game.Load(Game.Course.Holes[0].Scene);
            Game.PlayHole(6);

            // Six strokes are three over par, which earns no stars and shows neither unlock group.
            Assert.Equal("Over Par", view.ScoreHeaderText.text);
            Assert.Equal("+3", view.ScoreDiffText.text);
            Assert.Equal(0, Game.StarsShown(view));
            Assert.False(view.ChampionshipUnlockedGroup.activeSelf);
            Assert.False(view.CourseUnlockedGroup.activeSelf);
        }
        finally
        {
            Game.Course.StarsRequired = 0;
        }
    }

    [Fact]
    public void WinScreenSwapsItsHeaderWhenTheScreenTurns()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene);
        Game.PlayHole(3);

        Screen.SetResolution(1080, 1920, true);
        Host.Frame();
        // No frame runs after returning to landscape, so the portrait header chosen in the
        // portrait frame is expected to still be shown.
        Screen.SetResolution(1920, 1080, true);

        Assert.True(view.WinUIHeaderTextPortrait.gameObject.activeSelf);
        Assert.False(view.WinUIHeaderText.gameObject.activeSelf);
        Assert.Equal("Hole 1", view.WinUIHeaderTextPortrait.text);
    }
}
