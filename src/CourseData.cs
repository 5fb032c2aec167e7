/*
 * Holds a course's configured data and its runtime best results, and works out progress from them.
 * Star totals combine per-hole stars from HoleData.GetNumStars, a championship award from
 * comparing BestScore with the summed par of non-secret holes, and a timed award from comparing
 * BestTime with three target thresholds. Secret holes are handled differently by each query: some
 * skip them outright, while others count them only once found.
 */
using UnityEngine;

public class CourseData : ScriptableObject 
{
	public string Name;
    public string Location;

	public HoleData[] Holes;

    public string Scene;

    public string ScoresLeaderboardID;
    public string TimesLeaderboardID;

    public float TargetTimeBronze = 360;
    public float TargetTimeSilver = 280;
    public float TargetTimeGold = 200;

	/// <summary>
	/// Not serialized, so it is not saved in the asset and starts at 0. The star methods treat 0 as
	/// no result.
	/// </summary>
	[System.NonSerialized]
	public int BestScore;
    [System.NonSerialized]
    public int BestTime;  // in seconds.

    public int StarsRequired;
    public BackgroundAudioData BackgroundAudio;
	public Color UIBackgroundColor = Color.white;
	
	public LightingData Lighting;

	public Sprite IconSource;

	public bool IsNightTime = false;

    public string HiddenCheckerIOS = string.Empty;
    public string HiddenChecker = string.Empty;

    public bool CanPlayChampionship = true;

    [System.Serializable]
    public class LightingData
    {
        public Color FogColor;
        public Color AmbientLightColor;
        public Color LightColor;
        public float LightIntensity = 1.0f;
    }


    /// <summary>
    /// Counts holes that are visible (not secret, or secret and found) and give stars, and reports
    /// that count through NumActiveHoles. It returns those whose best score is at or under par.
    /// Example: on a par 4, a best of 4 counts, while 5 or 0 does not.
    /// </summary>
    public int GetNumHolesComplete(out int NumActiveHoles)
    {
        int HolesComplete = 0;
        NumActiveHoles = 0;

        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (!Hole.IsSecret || Hole.SecretFound)
            {
                if (Hole.GivesStars)
                {
                    NumActiveHoles++;

                    if (Hole.BestScore > 0 && Hole.BestScore <= Hole.Par)
                    {
                        HolesComplete++;
                    }
                }
            }
        }

        return HolesComplete;
    }


    /// <summary>
    /// Unlocked when every non-secret hole has a score above zero, whatever the par. With no
    /// non-secret holes it compares 0 with 0 and returns true.
    /// </summary>
    public bool IsChampionshipUnlocked()
    {
        int TotalHoles = 0;
        int HolesComplete = 0;
        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (!Hole.IsSecret)
            {
                TotalHoles++;
                if (Hole.BestScore > 0)
                {
                    HolesComplete++;
                }
            }
        }

        return (HolesComplete == TotalHoles);
    }


    public int GetIndex(HoleData Hole)
    {
        for (int i = 0; i < Holes.Length; i++)
        {
            if (Holes[i] == Hole)
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// Example: non-secret par totalling 36 with a BestScore of 35 adds 3 stars, 36 adds 2 and 40
    /// adds 1. Timed stars are added on top.
    /// </summary>
    public int GetNumStarsInCourse()
    {
        int TotalPar = 0;
        int TotalStars = 0;

        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (Hole.Exists)
            {
                TotalStars += Hole.GetNumStars();
                if (!Hole.IsSecret)
                {
                    TotalPar += Hole.Par;
                }
            }
        }

        if (BestScore > 0)
        {
            if (BestScore < TotalPar)
            {
                TotalStars += 3;
            }
            else if (BestScore == TotalPar)
            {
                TotalStars += 2;
            }
            else
            {
                TotalStars += 1;
            }
        }

        TotalStars += GetNumTimedModeStars();

        return TotalStars;
    }


    public int GetNumFreePlayStars()
    {
        int TotalStars = 0;

        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (Hole.Exists)
            {
                TotalStars += Hole.GetNumStars();
            }
        }

        return TotalStars;
    }


    /// <summary>
    /// Three for each hole that both exists and gives stars, which is the ceiling for
    /// GetNumFreePlayStars.
    /// </summary>
    public int GetPossibleFreePlayStars()
    {
        int TotalStars = 0;

        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (Hole.GivesStars && Hole.Exists)
            {
                TotalStars += 3;
            }
        }

        return TotalStars;
    }


    public int GetNumChampionshipStars()
    {
        int TotalPar = 0;
        int TotalStars = 0;

        for (int i = 0; i < Holes.Length; i++)
        {
            HoleData Hole = Holes[i];
            if (!Hole.IsSecret)
            {
                TotalPar += Hole.Par;
            }
        }

        if (BestScore > 0)
        {
            if (BestScore < TotalPar)
            {
                TotalStars += 3;
            }
            else if (BestScore == TotalPar)
            {
                TotalStars += 2;
            }
            else
            {
                TotalStars += 1;
            }
        }

        return TotalStars;
    }

    /// <summary>
    /// Thresholds are checked from gold upward, so gold must be the smallest. Example with the
    /// defaults: 250 seconds misses gold at 200 but meets silver at 280, giving 2 stars; anything
    /// over 360 gives 0.
    /// </summary>
    public int GetNumTimedModeStars()
    {
        int NumStars = 0;

        if (BestTime > 0)
        {
            if (BestTime <= TargetTimeGold)
            {
                NumStars += 3;
            }
            else if (BestTime <= TargetTimeSilver)
            {
                NumStars += 2;
            }
            else if (BestTime <= TargetTimeBronze)
            {
                NumStars += 1;
            }
        }

        return NumStars;
    }

    /// <summary>
    /// Example: 9 holes give 9 * 3 + 3 + 3 = 33, counting every entry in Holes.
    /// </summary>
    public int GetTotalPossibleStars()
    {
        // number of holes * 3 stars per hole + 3 for Championship + 3 for Timed Mode
        return (Holes.Length * 3 + 3 + 3);
    }


    public int GetCoursePar()
    {
        int TotalPar = 0;
        for (int i = 0; i < Holes.Length; i++)
        {
            if (!Holes[i].IsSecret)
            {
                TotalPar += Holes[i].Par;
            }
        }

        return TotalPar;
    }


    /// <summary>
    /// Only the value "sony" has any effect, and any other non-empty value leaves the course
    /// visible. HiddenCheckerIOS is not read here.
    /// </summary>
    public bool IsHidden()
    {
        if (string.IsNullOrEmpty(HiddenChecker))
            return false;

        bool Hidden = false;

        if (HiddenChecker.Equals("sony"))
        {
            Hidden = SystemInfo.deviceModel.ToLower().IndexOf("sony") < 0;  // Hidden if the device model does not contain 'sony' (case-insensitive)
        }

        return Hidden;
    }
}
