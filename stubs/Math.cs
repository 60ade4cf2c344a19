/*
 * Stand-in for Unity's math types: Vector3, Quaternion, Mathf, Color, LayerMask and Random, with the
 * members the scripts call.
 */
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public Vector3 normalized
        {
            get
            {
                float magnitude = MathF.Sqrt(x * x + y * y + z * z);
                return magnitude > 1e-5f ? this / magnitude : zero;
            }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turns z degrees about z, then x about x, then y about y, as Unity does.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return Axis(euler.y, Vector3.up) * Axis(euler.x, Vector3.right) * Axis(euler.z, Vector3.forward);
        }

        private static Quaternion Axis(float degrees, Vector3 axis)
        {
            float half = degrees * MathF.PI / 360;
            float sin = MathF.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
        }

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
            var turned = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(turned.x, turned.y, turned.z);
        }

        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Unity's Color.ToString never gives a name. It always prints the RGBA numbers.
        /// </summary>
        public override string ToString() => this == green ? "green" : this == red ? "red" : this == white ? "white" : $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct LayerMask
    {
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Seeds the generator, so that a run repeats.</summary>
        public static void InitState(int seed)
        {
            // A seed gives a different sequence here than in Unity, whose generator is not
            // System.Random.
            generator = new System.Random(seed);
        }

        /// <summary>From minInclusive up to maxExclusive left out.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}
