// Stand-in for the engine's Random (not the real library), written from the scripts' calls.
using System;

namespace UnityEngine {
    public static class Random {
        static readonly System.Random rng = new System.Random();

        // min..max-1; when max <= min, max+1..min (and min when they are equal).
        public static int Range(int min, int max) {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        // min..max, both ends included.
        public static float Range(float min, float max) => min + (max - min) * Unit();

        static float Unit() => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static Vector2 insideUnitCircle {
            get {
                double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }

        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }
    }
}
