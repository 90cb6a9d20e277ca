// Stand-in for Unity's UnityEngine.Random: a seeded pseudo-random source (Engine.Reset seeds it with 0 so runs repeat).
namespace UnityEngine
{
    public class Random
    {
        static System.Random s_random = new System.Random(0);

        public static void InitState(int seed) { s_random = new System.Random(seed); }

        public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
        public static float value => (float)s_random.NextDouble();
    }
}
