using UnityEngine;

/// <summary>
/// Counts down seconds of game time, so it stops while the game is paused.
/// </summary>
public class GameTimer
{
    private readonly TimeIndex _clock;
    private float _start;
    private float _duration;

    public GameTimer(float seconds) : this(TimeHelper.GameTime, seconds)
    {
    }

    protected GameTimer(TimeIndex clock, float seconds)
    {
        _clock = clock;
        Start(seconds);
    }

    /// <summary>
    /// Starts the count again with the given length.
    /// </summary>
    public void Start(float seconds)
    {
        _start = _clock.Time;
        _duration = seconds;
    }

    public bool Expired
    {
        get { return _clock.Time - _start >= _duration; }
    }

    /// <summary>
    /// From 0 at the start to 1 when expired.
    /// </summary>
    public float ElapsedFraction
    {
        get { return _duration <= 0 ? 1 : Mathf.Clamp01((_clock.Time - _start) / _duration); }
    }
}

/// <summary>
/// Counts down seconds of real time, which go on while the game is paused or frozen.
/// </summary>
public class GameRealTimer : GameTimer
{
    public GameRealTimer(float seconds) : base(TimeHelper.RealTime, seconds)
    {
    }
}
