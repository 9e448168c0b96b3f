// Stand-in for Unity's Random (UnityEngine): a seeded xorshift128 generator; Range(int) excludes max, Range(float) includes it.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Random
    {
        // A fixed start seed, so that runs (and tests after Engine.Reset) repeat.
        const int DefaultSeed = 12345;

        static uint s0, s1, s2, s3;
        static int currentSeed;

        static Random()
        {
            // Unity seeds its generator from a varying value such as the system clock, so its
            // numbers differ from run to run, while this stub starts from the fixed seed here and
            // goes back to it on every engine reset.
            InitState(DefaultSeed);
            Engine.OnReset += () => InitState(DefaultSeed);
        }

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1 inclusive.
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(Next() % (ulong)((long)maxExclusive - minInclusive)));
            }
            // Reversed bounds: a value in (maxExclusive, minInclusive].
            return (int)(minInclusive - (long)(Next() % (ulong)((long)minInclusive - maxExclusive)));
        }

        public static Quaternion rotation
        {
            get
            {
                // Uniform random rotation (Shoemake).
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
    }
}
