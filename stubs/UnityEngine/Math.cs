// A stand-in for the Unity engine: vectors, rotations, math, random numbers and gizmos.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        private Quaternion(Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        private Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(Numerics.Quaternion.Inverse(rotation.numerics));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.numerics * b.numerics);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 v = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z), rotation.numerics);
            return new Vector3(v.X, v.Y, v.Z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward, right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0);
                float pitch = MathF.Asin(Math.Clamp(-forward.y, -1, 1));
                bool locked = MathF.Abs(forward.y) > 0.9999f;
                float yaw = locked ? MathF.Atan2(-right.z, right.x) : MathF.Atan2(forward.x, forward.z);
                float roll = locked ? 0 : MathF.Atan2(right.y, up.y);
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        private static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so the maximum is never returned, although Unity's float Range
        /// can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color yellow => new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 };
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Draws nothing, while Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
