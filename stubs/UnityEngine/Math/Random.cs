// Stand-in for the game engine's Random (math value type), written from the calls in src/.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws from System.Random, so a seed passed to InitState gives a different sequence of
    /// numbers than Unity's own generator gives for that seed.
    /// </summary>
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Uniform in [0, 1], both ends included.
        private static float Value01() => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * Value01();
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive)
            {
                // Reversed bounds: the result lies in (maxExclusive, minInclusive].
                return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
            }
            return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    float x = Value01() * 2f - 1f;
                    float y = Value01() * 2f - 1f;
                    float z = Value01() * 2f - 1f;
                    if (x * x + y * y + z * z <= 1f) return new Vector3(x, y, z);
                }
            }
        }
    }
}
