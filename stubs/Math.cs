// Stand-in for the XNA Game Studio 2.0 framework (not the real library): the math types the game
// calls, computed for real. Row vectors as in XNA (v * M, translation in row 4), with
// System.Numerics doing the arithmetic.
using System;
using System.Collections.Generic;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.X * f, a.Y * f);
        public static Vector2 operator *(float f, Vector2 a) => a * f;
        public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.X / f, a.Y / f);
        public static bool operator ==(Vector2 a, Vector2 b) => a.Equals(b);
        public static bool operator !=(Vector2 a, Vector2 b) => !a.Equals(b);

        public bool Equals(Vector2 other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is Vector2 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public override string ToString() => "{X:" + X + " Y:" + Y + "}";
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 ToNumerics() => new Num.Vector3(X, Y, Z);

        public static Vector3 Transform(Vector3 position, Matrix matrix) =>
            new Vector3(Num.Vector3.Transform(position.ToNumerics(), matrix.value));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.X, -a.Y, -a.Z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.X / f, a.Y / f, a.Z / f);
        public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
        public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);

        public bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vector3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + "}";
    }

    public struct Matrix
    {
        internal Num.Matrix4x4 value;

        Matrix(Num.Matrix4x4 m) { value = m; }

        public static Matrix Identity => new Matrix(Num.Matrix4x4.Identity);

        public Vector3 Translation => new Vector3(value.Translation);

        public static Matrix CreateTranslation(Vector3 position) => new Matrix(Num.Matrix4x4.CreateTranslation(position.ToNumerics()));
        public static Matrix CreateTranslation(float x, float y, float z) => new Matrix(Num.Matrix4x4.CreateTranslation(x, y, z));
        public static Matrix CreateRotationX(float radians) => new Matrix(Num.Matrix4x4.CreateRotationX(radians));
        public static Matrix CreateRotationY(float radians) => new Matrix(Num.Matrix4x4.CreateRotationY(radians));
        public static Matrix CreateRotationZ(float radians) => new Matrix(Num.Matrix4x4.CreateRotationZ(radians));
        public static Matrix CreateScale(float x, float y, float z) => new Matrix(Num.Matrix4x4.CreateScale(x, y, z));
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlane, float farPlane) =>
            new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlane, farPlane));

        public static Matrix operator *(Matrix a, Matrix b) => new Matrix(a.value * b.value);
    }

    public static class MathHelper
    {
        public const float TwoPi = MathF.PI * 2;
        public const float PiOver4 = MathF.PI / 4;

        public static float ToRadians(float degrees) => degrees * (MathF.PI / 180f);
        public static float ToDegrees(float radians) => radians * (180f / MathF.PI);
    }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        /// <summary>The centre of the points' bounds and the distance to the farthest point.</summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            Num.Vector3 min = new Num.Vector3(float.MaxValue), max = new Num.Vector3(float.MinValue);
            List<Num.Vector3> all = new List<Num.Vector3>();
            foreach (Vector3 p in points)
            {
                Num.Vector3 n = p.ToNumerics();
                all.Add(n);
                min = Num.Vector3.Min(min, n);
                max = Num.Vector3.Max(max, n);
            }
            if (all.Count == 0) throw new ArgumentException("No points given.", nameof(points));
            Num.Vector3 center = (min + max) / 2;
            float radius = 0;
            foreach (Num.Vector3 n in all) radius = Math.Max(radius, Num.Vector3.Distance(center, n));
            return new BoundingSphere(new Vector3(center), radius);
        }

        /// <summary>The smallest sphere holding both spheres.</summary>
        public static BoundingSphere CreateMerged(BoundingSphere original, BoundingSphere additional)
        {
            Num.Vector3 a = original.Center.ToNumerics(), b = additional.Center.ToNumerics();
            float distance = Num.Vector3.Distance(a, b);
            if (distance + additional.Radius <= original.Radius) return original;
            if (distance + original.Radius <= additional.Radius) return additional;
            float radius = (distance + original.Radius + additional.Radius) / 2;
            Num.Vector3 center = a + (b - a) / distance * (radius - original.Radius);
            return new BoundingSphere(new Vector3(center), radius);
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }
}
