// Stand-in for the Unity engine (UnityEngine): Random, on a System.Random.
namespace UnityEngine
{
    public sealed class Random
    {
        static readonly System.Random rng = new System.Random();

        // max is excluded; an empty range gives min.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        // Both ends included (a draw reaching max is as rare as in Unity).
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        // Uniform random rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * System.Math.PI, u3 = rng.NextDouble() * 2 * System.Math.PI;
                double a = System.Math.Sqrt(1 - u1), b = System.Math.Sqrt(u1);
                return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)),
                    (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
            }
        }
    }
}
