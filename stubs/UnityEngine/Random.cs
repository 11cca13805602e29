// Stand-in for Unity's Random: one shared pseudo-random generator.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _generator = new System.Random();
        private static int _seed;

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; _generator = new System.Random(value); }
        }

        public static float value { get { return (float)_generator.NextDouble(); } }

        // Integer range excludes max; with max below min it picks from (max, min].
        public static int Range(int min, int max)
        {
            if (max > min) return _generator.Next(min, max);
            if (max == min) return min;
            return _generator.Next(max + 1, min + 1);
        }

        // Float range includes both ends; also works with max below min.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)_generator.NextDouble();
        }
    }
}
