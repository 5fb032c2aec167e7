/*
 * Wraps Unity's Social API. Init starts sign-in. The static reporters post to the course's own
 * leaderboard IDs, and each result is only logged.
 */
using UnityEngine;

/// <summary>
/// Sign-in and leaderboards. Each course names its own score and time leaderboards.
/// </summary>
public class SocialConfig : ScriptableObject
{
    public void Init()
    {
        Social.localUser.Authenticate(success => Debug.Log("Signed in: " + success));
    }

    public static void ReportScore(CourseData course, int score)
    {
        Social.ReportScore(score, course.ScoresLeaderboardID, success => Debug.Log("Reported score: " + success));
    }

    public static void ReportTime(CourseData course, int seconds)
    {
        // Times go through the same ReportScore call as scores; only the leaderboard ID tells them
        // apart.
        Social.ReportScore(seconds, course.TimesLeaderboardID, success => Debug.Log("Reported time: " + success));
    }

    public static void ShowLeaderboardByName(string leaderboardId)
    {
        Social.ShowLeaderboardUI(leaderboardId);
    }
}
