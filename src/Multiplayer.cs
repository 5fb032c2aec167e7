using TurnBased;

/// <summary>
/// Online play through the platform's turn-based match service.
/// </summary>
public static class Multiplayer
{
    /// <summary>
    /// The match whose turn arrived last.
    /// </summary>
    public static MatchData CurrentMatch;

    public static void Init()
    {
        MatchService.TurnReceived += OnTurnReceived;
    }

    private static void OnTurnReceived(Match match)
    {
        CurrentMatch = new MatchData(match);
    }
}
