/// <summary>
/// One of the players of the game on this device.
/// </summary>
public class PlayerInfo
{
    /// <summary>
    /// Slots of ChampionshipScores: one per hole of the longest course, secret holes included, so a
    /// score sits at its hole's index in the course.
    /// </summary>
    public const int MaxHolesPerCourse = 18;

    public int Index;
    public int TotalScore;
    public float TotalCourseTime;
    public int[] ChampionshipScores;
    public int NumHolesPlayed;

    private string _name;

    /// <summary>
    /// The name the player gave, else "Player n".
    /// </summary>
    public string ActualPlayerName
    {
        get
        {
            if (!string.IsNullOrEmpty(_name))
                return _name;
            return string.Format(Localization.Get("LOC_Player"), Index + 1);
        }
        set { _name = value; }
    }

    public string PlayerName
    {
        get { return ActualPlayerName; }
    }

    /// <summary>
    /// Clears the round; the name stays.
    /// </summary>
    public void Reset()
    {
        TotalScore = 0;
        TotalCourseTime = 0;
        ChampionshipScores = new int[MaxHolesPerCourse];
        NumHolesPlayed = 0;
    }
}
