/*
 * Checks the scoring and settings rules on plain data: stars per hole, course totals and unlocks,
 * device-based hiding, and the PlayerPrefs-backed settings in GameData. Holes and courses are
 * built with ScriptableObject.CreateInstance so each test owns its data. The settings tests change
 * shared PlayerPrefs, SystemInfo and Localization values and put them back at the end.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Builds a new HoleData per call with only par, best score and secret flag set, so tests can
    /// change it without affecting one another.
    /// </summary>
    private static HoleData Hole(int par, int best, bool secret = false)
    {
        HoleData hole = ScriptableObject.CreateInstance<HoleData>();
        hole.Par = par;
        hole.BestScore = best;
        hole.IsSecret = secret;
        return hole;
    }

    [Fact]
    public void HoleStarsFollowTheFreePlayRule()
    {
        // At par 4: best 0 gives 0 stars (unplayed), 3 gives 3, 4 gives 2, 5 and 6 give 1, and 7
        // gives 0.
        Assert.Equal(new[] { 0, 3, 2, 1, 1, 0 }, new[] { 0, 3, 4, 5, 6, 7 }.Select(best => Hole(4, best).GetNumStars()));
        HoleData noStars = Hole(4, 3);
        // With GivesStars off even a birdie earns nothing.
        noStars.GivesStars = false;
        Assert.Equal(0, noStars.GetNumStars());
    }

    [Fact]
    public void CourseCountsCompletionStarsAndParOverVisibleHoles()
    {
        CourseData course = ScriptableObject.CreateInstance<CourseData>();
        course.Holes = new[] { Hole(4, 3), Hole(4, 5), Hole(3, 0), Hole(5, 4, true) };
        int active;

        // Only the first hole counts as complete and the unfound secret hole is left out of the
        // active count; both counts fit a hole being complete only at or under par.
        Assert.Equal(1, course.GetNumHolesComplete(out active));
        Assert.Equal(3, active);
        Assert.False(course.IsChampionshipUnlocked());
        // Par 11 is 4 + 4 + 3, without the unfound secret hole's 5.
        Assert.Equal(11, course.GetCoursePar());
        // 3 + 1 + 0 for the visible holes plus 3 for the secret hole's 4 at par 5 makes 7, so
        // stars count the secret hole even while it is unfound.
        Assert.Equal(7, course.GetNumFreePlayStars());
        Assert.Equal(12, course.GetPossibleFreePlayStars());
        // 12 is 3 stars for each of the four holes; 18 adds 3 championship and 3 timed stars.
        Assert.Equal(18, course.GetTotalPossibleStars());
        // The probe has the same values as the third hole but is a different instance, so the
        // lookup is by reference.
        Assert.Equal(-1, course.GetIndex(Hole(3, 0)));

        course.Holes[3].SecretFound = true;
        course.Holes[2].BestScore = 2;
        // After the find and a 2 at par 3, the first, third and secret holes count as complete,
        // and all four are active.
        Assert.Equal(3, course.GetNumHolesComplete(out active));
        Assert.Equal(4, active);
        Assert.True(course.IsChampionshipUnlocked());

        // Par 11: championship 10 gives 3 stars, timed 250 s gives 2, on top of the holes' 10.
        course.BestScore = 10;
        course.BestTime = 250;
        Assert.Equal(3, course.GetNumChampionshipStars());
        Assert.Equal(15, course.GetNumStarsInCourse());
        course.BestScore = 11;
        Assert.Equal(2, course.GetNumChampionshipStars());
        course.BestScore = 12;
        Assert.Equal(1, course.GetNumChampionshipStars());
        // Times of 190, 280, 300 and 400 seconds give 3, 2, 1 and 0 timed stars.
        Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { 190, 280, 300, 400 }.Select(t => { course.BestTime = t; return course.GetNumTimedModeStars(); }));
    }

    [Fact]
    public void HiddenCheckerShowsSonyCoursesOnlyOnSonyDevices()
    {
        CourseData course = ScriptableObject.CreateInstance<CourseData>();
        string model = SystemInfo.deviceModel;
        Assert.False(course.IsHidden());
        // With the checker set to sony, the course is hidden unless the device model contains sony
        // in any letter case.
        course.HiddenChecker = "sony";
        SystemInfo.deviceModel = "Pixel";
        Assert.True(course.IsHidden());
        SystemInfo.deviceModel = "SONY Xperia";
        Assert.False(course.IsHidden());
        course.HiddenChecker = "other";
        SystemInfo.deviceModel = "Pixel";
        Assert.False(course.IsHidden());
        SystemInfo.deviceModel = model;
    }

    [Fact]
    public void SettingsAreStoredAsPresentOrAbsentKeys()
    {
        Assert.True(GameData.AudioOn);
        GameData.AudioOn = false;
        // The audio setting is stored as the presence of a NoAudio key, and UpdateAudioVolume maps
        // it to master volume 0 or 1.
        Assert.True(PlayerPrefs.HasKey("NoAudio"));
        GameScene.UpdateAudioVolume();
        Assert.Equal(0, MasterAudio.MasterVolumeLevel);
        GameData.AudioOn = true;
        Assert.False(PlayerPrefs.HasKey("NoAudio"));
        GameScene.UpdateAudioVolume();
        Assert.Equal(1, MasterAudio.MasterVolumeLevel);

        PlayerPrefs.SetInt("AimTut", 0);
        // Only the presence of the key matters, so a stored 0 still reads as shown.
        Assert.True(GameData.ShownAimTutorial);
        GameData.ShownAimTutorial = false;
        Assert.False(PlayerPrefs.HasKey("AimTut"));

        GameData.Language = "Chinese";
        Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
        Assert.Equal("Chinese", Localization.language);
        // Chinese is written to PlayerPrefs and Localization unchanged, but the getter reports
        // ChineseSimplified.
        Assert.Equal("ChineseSimplified", GameData.Language);
        Assert.Equal("Par 3", Localization.Get("LOC_Game_Par").Replace("{0}", "3"));
        // A missing key comes back as the key itself.
        Assert.Equal("LOC_Missing", Localization.Get("LOC_Missing"));
        PlayerPrefs.DeleteKey("Language");
        Localization.language = GameData.Language;
    }

    [Fact]
    public void QualityFallsBackToHighAndSetsTheFrameRate()
    {
        int processors = SystemInfo.processorCount;
        SystemInfo.processorCount = 4;
        Assert.Equal(QualitySettingData.Setting.High, GameData.QualityType);
        // Low quality on a four-core device sets 30 frames per second.
        GameData.QualityType = QualitySettingData.Setting.Low;
        Assert.Equal(30, Application.targetFrameRate);
        // An unknown stored quality name falls back to High.
        PlayerPrefs.SetString("Quality", "Ultra");
        Assert.Equal(QualitySettingData.Setting.High, GameData.QualityType);
        GameScene.SetTargetFramerate();
        Assert.Equal(60, Application.targetFrameRate);
        // At High quality the frame rate is 60 with four processors and 30 with one.
        SystemInfo.processorCount = 1;
        GameScene.SetTargetFramerate();
        Assert.Equal(30, Application.targetFrameRate);
        SystemInfo.processorCount = processors;
        PlayerPrefs.DeleteKey("Quality");
        GameScene.SetTargetFramerate();
    }
}
