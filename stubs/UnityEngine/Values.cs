// Stand-in for the Unity engine's value types and maths helpers (Vector2, Vector3, Quaternion, Color,
// Mathf, Random): only the members the game calls.
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality here is exact per component; Unity's Vector3 == treats vectors within about 1e-5 as
    /// equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) { _random = new System.Random(seed); }

        /// <summary>Between min and max.</summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

        /// <summary>Exclusive of max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }
}
