// Stands in for UnityEngine.Random: a static pseudo-random source, backed by System.Random.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Rng = new System.Random();
        private static int s_Seed;

        // Re-seeds the generator so the sequence that follows is reproducible.
        public static void InitState(int seed)
        {
            // A given seed yields the System.Random sequence here, not the numbers Unity's own
            // generator gives for that seed, so seeded values recorded in Unity will not match.
            lock (s_Lock) { s_Seed = seed; s_Rng = new System.Random(seed); }
        }

        public static int seed
        {
            get { lock (s_Lock) return s_Seed; }
            set => InitState(value);
        }

        // Inclusive [0, 1]: 2^24 + 1 evenly spaced values.
        public static float value
        {
            get { lock (s_Lock) return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // Max exclusive; min == max returns min; min > max returns a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (s_Lock)
            {
                if (minInclusive < maxExclusive) return (int)s_Rng.NextInt64(minInclusive, maxExclusive);
                return (int)(minInclusive - s_Rng.NextInt64(0, (long)minInclusive - maxExclusive));
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float sq = p.sqrMagnitude;
                    if (sq > 1e-6f) return p / (float)Math.Sqrt(sq);
                }
            }
        }

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
