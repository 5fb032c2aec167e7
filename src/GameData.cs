/*
 * Holds the game's course, hole and tutorial assets, and its player settings; settings are stored
 * in PlayerPrefs through static properties. An on/off setting is saved as the presence or absence
 * of a key: SetBool writes the key or deletes it, and BoolSet only checks whether it exists. Play
 * events such as landings, out-of-bounds balls, shots, and hole and mode starts and finishes add
 * to the nested counter object. Some of these events are also forwarded to GA. Lookups find a
 * hole, course or tutorial by scanning the arrays in order.
 */
using UnityEngine;
using System;


public class GameData : ScriptableObject
{
    // -------------ABUSE OF NESTING
    public class StatsData
    {
        //stats
        //general
        public int NumInWater = 0;
        /// <summary>
        /// LandOnSurface counts NumInSand and NumInRough; OOB counts NumInWater, NumOOB and
        /// NumBase, exactly one of these three per call.
        /// </summary>
        public int NumInSand = 0;
        public int NumInRough = 0;
        public int NumOOB = 0;
        public int NumBase = 0;

        /// <summary>
        /// DoShot adds to NumShots on every call; NumPerfectShots only grows together with
        /// NumPowerShots.
        /// </summary>
        public int NumShots = 0;
        public int NumPowerShots = 0;
        public int NumPutts = 0;
        public int NumPerfectShots = 0;


        /// <summary>
        /// HoleAttempts is counted by StartHole and HolesWon by FinishHole; TotalScoreDiff sums
        /// strokes minus par, outside championship and timed modes only.
        /// </summary>
        public int HolesWon = 0;
        public int HoleAttempts = 0;
        public int TotalScoreDiff = 0;
        /// <summary>
        /// Attempts are counted when a mode starts; pars and wins are counted when it finishes.
        /// </summary>
        public int NumChampAttempts = 0;
        public int NumChampPars = 0;
        public int NumTimedAttempts = 0;
        public int NumTimedWins = 0;
        public float TimePlayed = 0.0f;

    }
    // -------------ABUSE OF NESTING



    public CourseData[] Courses;

    public string CourseSelectorScene = "CourseSelector";


    public TutorialData[] Tutorials;
    public QualitySettingData Quality;


    /// <summary>
    /// NonSerialized keeps this out of the asset's saved data, so it holds a value only at runtime.
    /// </summary>
    [NonSerialized]
    public PlayerData SaveData = null;

    public SocialConfig Social;

    public string[] Tooltips;

    public string CheatUnlockScene;
    [NonSerialized]
    public bool HasUnlockedAllByCheat = false;

    public string BuildNumber = "1.0.0";

    /// <summary>
    /// Reads the stored language and falls back to the device locale. A stored "Chinese" is mapped
    /// to "ChineseSimplified" only on read; the setter stores the value unchanged and also applies
    /// it to Localization at once.
    /// </summary>
    public static string Language
    {
        get
        {
            string lang = PlayerPrefs.GetString("Language", Localization.GetDeviceLocale());
            if( lang == "Chinese")
                lang = "ChineseSimplified";
            return lang;
        }
        set
        {
            PlayerPrefs.SetString("Language", value);
            Localization.language = value;
        }
    }

    /// <summary>
    /// A flag counts as true whenever its key exists, whatever value it holds.
    /// </summary>
    private static bool BoolSet(string boolName)
    {
        return PlayerPrefs.HasKey(boolName);
    }

    /// <summary>
    /// False deletes the key instead of storing 0, because BoolSet checks only presence and would
    /// read a stored 0 as true.
    /// </summary>
    private static void SetBool(string boolName, bool value)
    {
        if (value)
            PlayerPrefs.SetInt(boolName, 1);
        else
            PlayerPrefs.DeleteKey(boolName);
    }

    public static bool ShownRiskyTutorial
    {
        get { return BoolSet("RiskyTut"); }
        set { SetBool("RiskyTut", value); }
    }

    public static bool ShownAimTutorial
    {
        get { return BoolSet("AimTut"); }
        set { SetBool("AimTut", value); }
    }

    public static bool PassedCancelTutorial
    {
        get { return BoolSet("CancelTut"); }
        set { SetBool("CancelTut", value); }
    }

    /// <summary>
    /// Stored inverted as "NoAudio", so audio is on when the key has never been written.
    /// </summary>
    public static bool AudioOn
    {
        get { return !BoolSet("NoAudio"); }
        set { SetBool("NoAudio", !value); }
    }

    public static bool InvertAimDir
    {
        get { return BoolSet("InvertAimDir"); }
        set { SetBool("InvertAimDir", value); }
    }

    public static bool ToggleUIModeActivated = false;

    public static bool DismissedCloudSync
    {
        get { return BoolSet("NoCloudSync"); }
        set { SetBool("NoCloudSync", value); }
    }

    public static bool TetheredToCloud
    {
        get { return BoolSet("OnCloud"); }
        set { SetBool("OnCloud", value); }
    }

    /// <summary>
    /// Stored as the enum's name. A missing key, or a string that Enum.Parse rejects, falls back to
    /// High. The setter reapplies the frame rate, since High selects 60 fps on multi-core devices.
    /// </summary>
    public static QualitySettingData.Setting QualityType
    {
        get
        {
            if (!PlayerPrefs.HasKey("Quality"))
                return QualitySettingData.Setting.High;

            try
            {
                return (QualitySettingData.Setting)Enum.Parse(typeof(QualitySettingData.Setting), PlayerPrefs.GetString("Quality"));
            }
            catch
            {
                return QualitySettingData.Setting.High;
            }
        }
        set
        {
            PlayerPrefs.SetString("Quality", value.ToString());
            GameScene.SetTargetFramerate();
        }
    }

    /// <summary>
    /// Returns the first hole, in course order and then hole order, whose Scene equals the name,
    /// skipping null hole entries. With no match it returns null, gives a null course and sets both
    /// indices to 0.
    /// </summary>
    public HoleData GetHoleFromSceneName(string sceneName, out CourseData courseObject, out int holeIndex, out int courseIndex)
    {
        for (int i = 0; i < Courses.Length; i++)
        {
            CourseData course = Courses[i];
            for (int j = 0; j < course.Holes.Length; j++)
            {
                HoleData hole = course.Holes[j];
                if (hole != null && hole.Scene == sceneName)
                {
                    courseObject = course;
                    holeIndex = j;
                    courseIndex = i;
                    return hole;
                }
            }
        }
        courseIndex = 0;
        holeIndex = 0;
        courseObject = null;
        return null;
    }

    /// <summary>
    /// Matches the course's own Scene, not its holes' scenes; with no match it returns null with
    /// index 0.
    /// </summary>
    public CourseData GetCourseFromSceneName(string sceneName, out int courseIndex)
    {
        for( int i=0; i < Courses.Length; i++ )
        {
            CourseData course = Courses[ i ];
            if( course.Scene == sceneName )
            {
                courseIndex = i;
                return course;
            }
        }
        courseIndex = 0;
        return null;
    }

    /// <summary>
    /// Returns the first tutorial of the given type, or null.
    /// </summary>
    public TutorialData GetTutorial(TutorialData.TutorialType TutorialType)
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (Tutorials[i].Type == TutorialType)
                return Tutorials[i];
        }
        return null;
    }

    public void CompleteAllFreePlay()
    {
        return;
    }

    public void CompleteAllChampionships()
    {
        return;
    }

    /// <summary>
    /// Total stars across all courses, each course counting its own.
    /// </summary>
    public int GetNumStars()
    {
        int ret = 0;

        for (int i = 0; i < Courses.Length; i++)
            ret += Courses[i].GetNumStarsInCourse();

        return ret;
    }


    [Serializable]
    public class ScoreTerms
    {
        public string Text;
        public int DiffFromPar;
    }

    public ScoreTerms[] ScoreText;

    //stats
    public StatsData Stats = new StatsData();

    /// <summary>
    /// Only Sand and LongGrass are counted; every tile type is still reported to GA.
    /// </summary>
    public void LandOnSurface(TerrainTile.ETileType tileType)
    {
        if (tileType == TerrainTile.ETileType.Sand)
            Stats.NumInSand++;
        else if (tileType == TerrainTile.ETileType.LongGrass)
            Stats.NumInRough++;

        GA.LandOnSurface(tileType);
    }

    /// <summary>
    /// Water takes precedence over terrain; a call with both false counts as NumBase.
    /// </summary>
    public void OOB(bool water, bool terrain)
    {
        if (water)
            Stats.NumInWater++;
        else if (terrain)
            Stats.NumOOB++;
        else
            Stats.NumBase++;

        GA.OOB(water, terrain);
    }

    /// <summary>
    /// A risky shot is never counted as a putt, even with isPutt set, and isPerfect only counts for
    /// risky shots. Strength is passed on to GA without being stored.
    /// </summary>
    public void DoShot(float strength, bool isRisky, bool isPutt, bool isPerfect)
    {
        if (isRisky)
        {
            Stats.NumPowerShots++;
            if (isPerfect)
            {
                Stats.NumPerfectShots++;
            }
        }
        else if (isPutt)
        {
            Stats.NumPutts++;
        }

        Stats.NumShots++;

        GA.DoShot(strength, isRisky, isPutt);
    }

    /// <summary>
    /// Needs GameScene.Instance and GameScene.CurrentHole to be set. For example, 5 strokes on a
    /// par 4 adds 1 to TotalScoreDiff.
    /// </summary>
    public void FinishHole()
    {
        Stats.HolesWon++;

        if (!GameScene.Instance.InChampionshipMode && !GameScene.Instance.InTimedMode)
            Stats.TotalScoreDiff += GameScene.CurrentHole.ScoreThisRound - GameScene.CurrentHole.Par;
    }

    public void StartHole()
    {
        Stats.HoleAttempts++;
    }

    public void StartChampMode()
    {
        Stats.NumChampAttempts++;
    }

    public void StartTimedMode()
    {
        Stats.NumTimedAttempts++;
    }

    public void FinishChampMode()
    {
        // A total equal to the course par still counts as a par.
        if (GameScene.Players[GameScene.CurrentPlayerIdx].TotalScore <= GameScene.CurrentCourse.GetCoursePar())
            Stats.NumChampPars++;
    }

    public void FinishTimedMode()
    {
        // Finishing exactly on the bronze target time counts as a win.
        if (GameScene.Players[GameScene.CurrentPlayerIdx].TotalCourseTime <= GameScene.CurrentCourse.TargetTimeBronze)
            Stats.NumTimedWins++;
    }

    /// <summary>
    /// Replaces the counters with a fresh zeroed object and removes the "stats" PlayerPrefs key.
    /// </summary>
    public void ResetStats()
    {
        Stats = new StatsData();

        PlayerPrefs.DeleteKey("stats");
    }




    /// <summary>
    /// Zeroes best scores and times and clears found secrets on the in-memory assets. Null courses
    /// are skipped.
    /// </summary>
    public void ResetData()
    {
        for (int i = 0; i < Courses.Length; i++ )
        {
            CourseData course = Courses[i];
            if (course != null)
            {
                course.BestScore = 0;
                course.BestTime = 0;

                for (int j = 0; j < course.Holes.Length; j++)
                {
                    course.Holes[j].SecretFound = false;
                    course.Holes[j].BestScore = 0;
                }

            }
        }

    }
}
