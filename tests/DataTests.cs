/*
 * Checks GameData on the shared game: lookups by name, stat counters fed by landings,
 * out-of-bounds and shots, what finished holes and modes add, and both resets.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void LookupsFindHolesCoursesAndTutorialsByName()
    {
        GameData data = Game.Data;
        CourseData course;
        int hole, courseIndex;
        Assert.Same(Game.Course.Holes[2], data.GetHoleFromSceneName(Game.Course.Holes[2].Scene, out course, out hole, out courseIndex));
        Assert.Equal((Game.Course, 2, 0), (course, hole, courseIndex));
        // An unknown name gives null and also clears the three out values.
        Assert.Null(data.GetHoleFromSceneName("Nowhere", out course, out hole, out courseIndex));
        Assert.Equal((null, 0, 0), (course, hole, courseIndex));
        Assert.Same(Game.Course, data.GetCourseFromSceneName(Game.Course.Scene, out courseIndex));
        Assert.Null(data.GetCourseFromSceneName("Nowhere", out courseIndex));

        GameData tutorials = ScriptableObject.CreateInstance<GameData>();
        TutorialData aim = ScriptableObject.CreateInstance<TutorialData>(), risky = ScriptableObject.CreateInstance<TutorialData>();
        risky.Type = TutorialData.TutorialType.Risky;
        // aim and the last instance keep the default Type, which the asserts expect to be Aim; the
        // first match, aim, is returned, and Cancel, held by none, gives null.
        tutorials.Tutorials = new[] { risky, aim, ScriptableObject.CreateInstance<TutorialData>() };
        Assert.Same(aim, tutorials.GetTutorial(TutorialData.TutorialType.Aim));
        Assert.Null(tutorials.GetTutorial(TutorialData.TutorialType.Cancel));
    }

    [Fact]
    public void StatsCountShotsLandingsAndOutOfBoundsExclusively()
    {
        GameData data = ScriptableObject.CreateInstance<GameData>();
        // Five counters are each expected at 1 from six calls, so each call raises at most one
        // counter and one call raises none.
        data.LandOnSurface(TerrainTile.ETileType.Sand);
        data.LandOnSurface(TerrainTile.ETileType.LongGrass);
        data.LandOnSurface(TerrainTile.ETileType.Ground);
        data.OOB(true, true);
        data.OOB(false, true);
        data.OOB(false, false);
        // Every DoShot counts a shot; power, perfect and putt are each expected once here.
        data.DoShot(1, true, true, true);
        data.DoShot(1, false, true, true);
        data.DoShot(1, false, false, false);

        GameData.StatsData stats = data.Stats;
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { stats.NumInSand, stats.NumInRough, stats.NumInWater, stats.NumOOB, stats.NumBase });
        Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { stats.NumShots, stats.NumPowerShots, stats.NumPerfectShots, stats.NumPutts });
    }

    [Fact]
    public void FinishedRoundsCountAgainstParOnlyWhereTheModeSaysSo()
    {
        Game.Load(Game.Course.Holes[0].Scene);
        GameData data = Scenes.Data;
        int diff = data.Stats.TotalScoreDiff, won = data.Stats.HolesWon, pars = data.Stats.NumChampPars, wins = data.Stats.NumTimedWins;
        // Both finishes count as won, but TotalScoreDiff rises by 2 once, the 5 strokes less this
        // hole's par 3, so only one mode adds it.
        GameScene.CurrentHole.ScoreThisRound = 5;
        data.FinishHole();
        GameScene.Instance.InChampionshipMode = true;
        data.FinishHole();
        GameScene.Instance.InChampionshipMode = false;
        Assert.Equal((diff + 2, won + 2), (data.Stats.TotalScoreDiff, data.Stats.HolesWon));

        PlayerInfo player = GameScene.Players[0];
        // Each pair is one unit apart; only one of 10 and 11 strokes (10 being the course par
        // ModeTests implies) and of 360 and 361 seconds counts.
        player.TotalScore = 10;
        data.FinishChampMode();
        player.TotalScore = 11;
        data.FinishChampMode();
        player.TotalCourseTime = 360;
        data.FinishTimedMode();
        player.TotalCourseTime = 361;
        data.FinishTimedMode();
        Assert.Equal((pars + 1, wins + 1), (data.Stats.NumChampPars, data.Stats.NumTimedWins));
    }

    [Fact]
    public void ResetsClearStatsAndProgress()
    {
        GameData data = Game.Data;
        data.Stats.NumShots = 5;
        PlayerPrefs.SetString("stats", "{}");
        data.ResetStats();
        Assert.Equal(0, data.Stats.NumShots);
        Assert.False(PlayerPrefs.HasKey("stats"));

        Game.Course.BestScore = 9;
        Game.Course.BestTime = 100;
        Game.Course.Holes[3].SecretFound = true;
        Game.Course.Holes[1].BestScore = 4;
        // ResetData clears course bests and per-hole progress; Game.Load calls it so every test
        // starts clean.
        data.ResetData();
        Assert.Equal((0, 0, false, 0), (Game.Course.BestScore, Game.Course.BestTime, Game.Course.Holes[3].SecretFound, Game.Course.Holes[1].BestScore));
    }
}
