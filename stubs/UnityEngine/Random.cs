// Stand-in for UnityEngine.Random: a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _generator = new System.Random();

        public static void InitState(int seed)
        {
            _generator = new System.Random(seed);
        }

        /// <summary>0 to 1, both included.</summary>
        public static float value
        {
            get { return (float)(_generator.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>min included, max excluded (returns min when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? _generator.Next(min, max) : min;
        }

        /// <summary>min and max both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
