// Stand-ins for the engine's sign-in and leaderboard service (Social) and its analytics service
// (UnityEngine.Analytics): nothing leaves the machine. Sign-in always succeeds; a leaderboard keeps the
// best (lowest, as for strokes and seconds) score reported to it; events are recorded and logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        private static readonly Dictionary<string, long> Best = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        /// <summary>The id of the board shown last.</summary>
        public static string shownLeaderboard { get; private set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated && board != null;
            if (ok && (!Best.TryGetValue(board, out long best) || score < best)) Best[board] = score;
            callback(ok);
        }

        public static long? BestScore(string board) { return Best.TryGetValue(board, out long best) ? best : null; }

        public static void ShowLeaderboardUI(string board)
        {
            shownLeaderboard = board;
            Debug.Log("Leaderboard " + board + ": best " + BestScore(board));
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
