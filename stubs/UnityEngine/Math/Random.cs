// Stand-in for Unity's UnityEngine.Random: the engine's unseeded global random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Restarts the sequence from a seed (UnityEngine.StandIn.Engine.SeedRandom, for repeatable test runs).
        internal static void Seed(int seed)
        {
            rng = new System.Random(seed);
        }

        // In [0, 1], both ends included as in Unity.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // max excluded; when max < min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
                return (int)(min + rng.NextInt64((long)max - min));
            if (min > max)
                return (int)(min - rng.NextInt64((long)min - max));
            return min;
        }

        public static float RandomRange(float min, float max) => Range(min, max);

        // Uniform on the unit sphere's surface.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = (float)(rng.NextDouble() * 2.0 * Math.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        // Uniform in the unit ball.
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);

        // Uniform in the unit disc.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(rng.NextDouble() * 2.0 * Math.PI);
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
            }
        }
    }
}
