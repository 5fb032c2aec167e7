using UnityEngine;

public class HoleData : ScriptableObject
{
    /// <summary>
    /// Localization key of the title; empty gives "course - hole n".
    /// </summary>
    public string Name;
    public string Scene;
    public int Par = 3;
    public bool IsSecret = false;
    public bool GivesStars = true;
    public bool Exists = true;
    public BackgroundAudioData BackgroundAudio;

    /// <summary>
    /// Runtime only, not stored in the asset; zero means the hole was never finished.
    /// </summary>
    [System.NonSerialized]
    public int BestScore;
    [System.NonSerialized]
    public int ScoreThisRound;
    [System.NonSerialized]
    public bool SecretFound;

    /// <summary>
    /// Free-play stars of the best score: under par gives 3, par gives 2, up to two over gives 1, and
    /// anything worse, no best score or a hole that gives no stars gives 0.
    /// </summary>
    public int GetNumStars()
    {
        if (BestScore <= 0 || !GivesStars)
            return 0;

        if (BestScore < Par)
            return 3;
        if (BestScore == Par)
            return 2;
        return BestScore <= Par + 2 ? 1 : 0;
    }
}
