/*
 * Plays the first course in championship and timed mode and checks the running score against par,
 * the win screens, saved bests and leaderboard reports.
 */
using UnityEngine;
using Xunit;

public class ModeTests
{
    [Fact]
    public void ChampionshipKeepsARunningScoreAgainstParAndReportsTheFinalBest()
    {
        // Setting the mode before the load lets the scene start in championship, where restart is
        // hidden.
        InGameView view = Game.Load(Game.Course.Holes[0].Scene, () => GameScene.Instance.InChampionshipMode = true);
        Assert.False(view.RestartButton.gameObject.activeSelf);
        int parsBefore = Scenes.Data.Stats.NumChampPars;

        Game.PlayHole(2);
        Assert.True(view.ChampionshipWinUI.activeSelf);
        Assert.Equal("Hole 1", view.WinUIHeaderText.text);
        Assert.Equal("Currently Under Par", view.ScoreHeaderText.text);
        // The total so far is in brackets, then the score against par so far: 2 strokes on the par
        // 3 hole gives (2)-1.
        Assert.Equal("(2)-1", view.ScoreDiffText.text);
        Assert.False(view.StarsGroup.activeSelf);

        view.ChampionshipNextButton.onClick.Invoke();
        // Each hole is a new scene, so its view is fetched again after the fade.
        view = Game.AfterFade();
        Game.PlayHole(5);
        // 7 at +0 means the first two pars add to 7; 11 at +1 below makes the course par 10.
        Assert.Equal("(7)+0", view.ScoreDiffText.text);
        Assert.Equal("Currently On Par", view.ScoreHeaderText.text);

        view.OnNextHole();
        view = Game.AfterFade();
        Game.PlayHole(4);

        Assert.Equal("Course Completed!", view.WinUIHeaderText.text);
        Assert.Equal("Finished Over Par", view.ScoreHeaderText.text);
        Assert.Equal("(11)+1", view.ScoreDiffText.text);
        Assert.Equal(1, Game.StarsShown(view));
        Assert.True(view.NewBestBlock.activeSelf);
        Assert.Equal(new[] { 2, 5, 4 }, GameScene.Players[0].ChampionshipScores[..3]);
        Assert.Equal("2 5 4", view.ChampionshipParBoard.ScoresText.text);
        Assert.Equal(11, Game.Course.BestScore);
        Assert.Equal(11L, Social.BestScore(Game.Course.ScoresLeaderboardID));
        // Finishing over par adds no championship par.
        Assert.Equal(parsBefore, Scenes.Data.Stats.NumChampPars);
    }

    [Fact]
    public void TimedModeRunsTheClockOnlyInPlayAndReportsTheBestTime()
    {
        InGameView view = Game.Load(Game.Course.Holes[0].Scene, () => GameScene.Instance.InTimedMode = true);
        PlayerInfo player = GameScene.Players[0];
        Assert.True(view.TotalTimeBlock.activeSelf);
        // The clock stays at 0 for the first second and has counted only about one of the first
        // three.
        Host.Run(1);
        Assert.Equal(0, player.TotalCourseTime);

        Host.Run(2);
        Assert.InRange(player.TotalCourseTime, 0.5F, 1.5F);
        Assert.Equal("0:", view.MinutesText.text);
        Assert.Equal(string.Format("{0:00}", (int)player.TotalCourseTime), view.SecondsText.text);
        float time = player.TotalCourseTime;
        view.OnTogglePause();
        // A paused game must not add time.
        Host.Run(1);
        Assert.Equal(time, player.TotalCourseTime);

        view = Game.Load(Game.Course.Holes[2].Scene, () => GameScene.Instance.InTimedMode = true);
        int winsBefore = Scenes.Data.Stats.NumTimedWins;
        GameScene.Players[0].TotalCourseTime = 250.5F;
        Game.PlayHole(3);

        Assert.True(view.TimedWinUI.activeSelf);
        // 250.5 seconds is shown as 04:10, 4 minutes 10 seconds, and saved and reported as a best
        // of 250.
        Assert.Equal("04:10", view.TimedCurrentTimeText.text);
        Assert.Equal("Silver 04:40", view.TimedTargetTimeText.text);
        Assert.Equal(2, Game.StarsShown(view));
        Assert.Equal(250, Game.Course.BestTime);
        Assert.Equal(250L, Social.BestScore(Game.Course.TimesLeaderboardID));
        Assert.Equal(winsBefore + 1, Scenes.Data.Stats.NumTimedWins);

        view.ViewLeaderboard();
        Assert.Equal(Game.Course.TimesLeaderboardID, Social.shownLeaderboard);
    }
}
