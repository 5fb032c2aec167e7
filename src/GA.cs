/*
 * Keeps per-hole counters in one shared dictionary and sends named events through Unity Analytics.
 * Shot, landing and out-of-bounds calls only raise a counter. StartHole, RetryHole and the Finish
 * calls send an event carrying every counter so far, then that event's own name/value pairs, then
 * the course and hole.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Game analytics. The shots, landings and out-of-bounds of a hole are counted from Reset on, and every
/// event is sent with those counts and the current course and hole.
/// </summary>
public static class GA
{
    private static readonly Dictionary<string, int> _counts = new Dictionary<string, int>();

    public static void Reset()
    {
        _counts.Clear();
    }

    public static void StartHole()
    {
        Send("StartHole");
    }

    public static void RetryHole()
    {
        Send("RetryHole");
    }

    public static void LandOnSurface(TerrainTile.ETileType tileType)
    {
        Count("Land" + tileType);
    }

    public static void OOB(bool water, bool terrain)
    {
        // Water is checked first, so a ball flagged as both water and terrain counts only as
        // OOBWater.
        Count(water ? "OOBWater" : terrain ? "OOBTerrain" : "OOBBase");
    }

    public static void DoShot(float strength, bool isRisky, bool isPutt)
    {
        // Risky wins over putt, so a risky putt counts only under RiskyShots.
        Count(isRisky ? "RiskyShots" : isPutt ? "Putts" : "Shots");
    }

    public static void FinishHole(bool newBest, bool firstScore, int starsGained)
    {
        Send("FinishHole", "Score", GameScene.CurrentScore, "NewBest", newBest, "FirstScore", firstScore, "StarsGained", starsGained);
    }

    public static void FinishChampionship(bool newBest, bool firstRun, int coursePar, int starsGained)
    {
        Send("FinishChampionship", "NewBest", newBest, "FirstRun", firstRun, "CoursePar", coursePar, "StarsGained", starsGained);
    }

    public static void FinishTimedMode(bool newBest, bool firstRun, int starsGained)
    {
        Send("FinishTimedMode", "NewBest", newBest, "FirstRun", firstRun, "StarsGained", starsGained);
    }

    public static void FinishMultiplayer()
    {
        Send("FinishMultiplayer", "Online", GameScene.InOnlineGame, "Players", GameScene.NumPlayers);
    }

    private static void Count(string name)
    {
        int count;
        // For a name not yet counted, TryGetValue leaves count at 0, so the first call stores 1.
        _counts.TryGetValue(name, out count);
        _counts[name] = count + 1;
    }

    private static void Send(string eventName, params object[] namesAndValues)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (KeyValuePair<string, int> count in _counts)
            data[count.Key] = count.Value;
        // The params alternate name and value. Pairs are written after the counters, so a pair
        // whose name equals a counter's replaces that count in this event.
        for (int i = 0; i < namesAndValues.Length; i += 2)
            data[(string)namesAndValues[i]] = namesAndValues[i + 1];

        // Course and Hole are written last, so they override any pair of the same name. Without a
        // current course or hole they are sent as empty text.
        data["Course"] = GameScene.CurrentCourse != null ? GameScene.CurrentCourse.Name : "";
        data["Hole"] = GameScene.CurrentHole != null ? GameScene.CurrentHole.Scene : "";
        Analytics.CustomEvent(eventName, data);
    }
}
