// Stand-in for the Unity engine: Transform and the math types, with only the members that the
// game's scripts call. Rotations follow the engine's conventions (Euler z, then x, then y).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                // Unity's parent setter also changes localScale so that the world scale stays the
                // same; this one keeps only position and rotation and leaves localScale as it was,
                // so under a scaled parent the world size changes.
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            // Unlike Unity, which multiplies full matrices and so can shear a child placed under a
            // rotated, non-uniformly scaled parent, this applies only rotations and component-wise
            // scales.
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                    localPosition = value;
                else
                {
                    Vector3 s = parent.lossyScale;
                    localPosition = Vector3.Scale(new Vector3(1 / s.x, 1 / s.y, 1 / s.z), Quaternion.Inverse(parent.rotation) * (value - parent.position));
                }
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        /// <summary>
        /// Moves along the transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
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

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();

        /// <summary>
        /// Any index other than 0 or 1 gives z here, whereas Unity's indexer throws for an index
        /// outside 0 to 2.
        /// </summary>
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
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

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360, s = Math.Sin(half);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        /// <summary>
        /// Turns the forward axis (z) towards the direction, keeping the up axis upright.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-Degrees(Math.Asin(Math.Clamp(f.y, -1, 1))), Degrees(Math.Atan2(f.x, f.z)), 0);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        static float Degrees(double radians) => (float)(radians * 180 / Math.PI);

        static float Angle(double radians) => (Degrees(radians) + 360) % 360;

        public Vector3 eulerAngles => new Vector3(
            Angle(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Angle(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Angle(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => a > b ? a : b;

        /// <summary>
        /// Like the engine's: below min gives min, else above max gives max, even when min > max.
        /// </summary>
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>
        /// Leaves out max.
        /// </summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0, 1);
    }
}
