// Stand-in for Unity's engine (UnityEngine), which does not run here: vectors, rotations,
// Mathf and Random, with only the members the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude { get { return x * x + y * y; } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(axis, v);
            return v + q.w * t + Vector3.Cross(axis, t);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360;
            Vector3 a = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }

        /// <summary>Unity's order: z, then x, then y, in degrees.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        /// <summary>Turns the forward axis to the direction, keeping the world up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.sqrMagnitude < 1e-10f) return identity;
            double flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Euler((float)(-Math.Atan2(forward.y, flat) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float cos = Vector3.Dot(from.normalized, to.normalized);
            if (axis.sqrMagnitude < 1e-10f)
            {
                if (cos > 0) return identity;
                axis = Vector3.Cross(from, new Vector3(1, 0, 0)).sqrMagnitude > 1e-10f ? Vector3.Cross(from, new Vector3(1, 0, 0)) : Vector3.Cross(from, Vector3.up);
            }
            return AngleAxis((float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI), axis);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so this never returns 1.0, while Unity's Random.value can
        /// return both 0 and 1.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        public static float Range(float min, float max)
        {
            // For the same reason max itself is never returned, unlike Unity's float Random.Range,
            // which can return max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
