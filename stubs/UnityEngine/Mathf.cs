// Stand-in for the engine's Mathf (not the real library), written from the scripts' calls.
using System;

namespace UnityEngine {
    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);

        public static float Clamp(float value, float min, float max) =>
            value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0, 1);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // Wraps t into 0..length: Repeat(2.3, 1) is 0.3, Repeat(-0.25, 1) is 0.75.
        public static float Repeat(float t, float length) =>
            Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
    }
}
