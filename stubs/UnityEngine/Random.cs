// Stand-in for UnityEngine's Random: a seeded generator (fixed seed, so runs repeat) with Unity's Range rules.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        const int DefaultSeed = 12345;
        static int _seed = DefaultSeed;
        static System.Random rng = new System.Random(DefaultSeed);

        public static int seed
        {
            get => _seed;
            set => InitState(value);
        }

        internal static void Reset() => InitState(DefaultSeed);

        public static void InitState(int seed)
        {
            _seed = seed;
            rng = new System.Random(seed);
        }

        /// <summary>A float in [0, 1] (both ends included).</summary>
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        /// <summary>A float in [min, max], both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max): max excluded; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return max + 1 + rng.Next(min - max);
            return rng.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do v = insideUnitSphere; while (v.sqrMagnitude < 1E-6f);
                return v.normalized;
            }
        }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
