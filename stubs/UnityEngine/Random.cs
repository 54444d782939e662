// Stand-in for UnityEngine's Random: one shared generator; Range(int, int) excludes max,
// Range(float, float) and value include both ends.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random();
        static int _seed;

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _rng = new System.Random(value);
            }
        }

        public static float value
        {
            get { return (float)(_rng.Next(0, 16777217) / 16777216.0); }
        }

        public static int Range(int min, int max)
        {
            // When max is below min, this stub always returns min, whereas Unity draws a value
            // from between the two bounds.
            if (max <= min)
                return min;
            return _rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _rng.NextDouble() * 2.0 * Math.PI;
                float r = (float)Math.Sqrt(_rng.NextDouble());
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                double angle = _rng.NextDouble() * 2.0 * Math.PI;
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(_rng.NextDouble(), 1.0 / 3.0); }
        }
    }
}
