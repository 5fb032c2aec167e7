// Stand-in for the iTween asset-store plug-in: only the easing of one value that the game calls.
using System;

public class iTween
{
    public enum EaseType { easeInCubic, easeInOutCubic }

    /// <summary>Eases from start to end as t goes from 0 to 1; exactly end at t = 1.</summary>
    public static float FloatInterp(float start, float end, float t, EaseType easeType)
    {
        if (t >= 1) return end;
        float eased = easeType == EaseType.easeInCubic ? t * t * t
            : t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
        return start + (end - start) * eased;
    }
}
