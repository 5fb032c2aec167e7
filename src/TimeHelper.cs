using UnityEngine;

/// <summary>
/// The game's two clocks: game time, which stops while the game is paused, and real time.
/// </summary>
public static class TimeHelper
{
    private static bool _paused = false;
    private static float _pausedAt;
    private static float _pausedTotal;

    public static readonly TimeIndex GameTime = new TimeIndex(true);
    public static readonly TimeIndex RealTime = new TimeIndex(false);

    public static bool Paused
    {
        get { return _paused; }
        set
        {
            if (_paused == value)
                return;

            // Game time leaves out every paused span.
            if (value)
                _pausedAt = Time.unscaledTime;
            else
                _pausedTotal += Time.unscaledTime - _pausedAt;
            _paused = value;
        }
    }

    internal static float GameSeconds
    {
        get { return (_paused ? _pausedAt : Time.unscaledTime) - _pausedTotal; }
    }
}

/// <summary>
/// One of TimeHelper's clocks: the time on it and the length of this frame on it.
/// </summary>
public class TimeIndex
{
    private readonly bool _gameTime;

    public TimeIndex(bool gameTime)
    {
        _gameTime = gameTime;
    }

    public float Time
    {
        get { return _gameTime ? TimeHelper.GameSeconds : UnityEngine.Time.unscaledTime; }
    }

    public float DeltaTime
    {
        get { return _gameTime && TimeHelper.Paused ? 0 : UnityEngine.Time.unscaledDeltaTime; }
    }
}
