// Stand-in for Unity's Random: one global, unseeded state.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random _rng = new System.Random();

        // In [0,1], both ends included.
        public static float value { get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); } }

        // max is included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max is excluded; with min > max the result is in (max, min], as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(_rng.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(_rng.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }
}
