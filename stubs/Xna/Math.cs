// Stand-in for the XNA Framework 3.1 runtime: its math types, with XNA's conventions (row vectors,
// right-handed), handing the matrix work on to System.Numerics, which keeps the same conventions.
using System;
using System.Runtime.CompilerServices;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public record struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }
        public Vector2(float value) : this(value, value) { }

        public static Vector2 Zero { get { return new Vector2(); } }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
    }

    /// <summary>
    /// As a record struct it prints as "Vector3 { X = 1, Y = 2, Z = 3 }", not in XNA's "{X:1 Y:2
    /// Z:3}" form, and the same holds for the other record structs here.
    /// </summary>
    public record struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(float value) : this(value, value, value) { }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 One { get { return new Vector3(1f); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 Down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 Forward { get { return new Vector3(0, 0, -1); } }

        internal N.Vector3 ToNumerics() { return new N.Vector3(X, Y, Z); }
        internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public void Normalize() { this = Normalize(this); }
        public static Vector3 Normalize(Vector3 v) { return From(N.Vector3.Normalize(v.ToNumerics())); }
        public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.ToNumerics(), b.ToNumerics()); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return From(N.Vector3.Cross(a.ToNumerics(), b.ToNumerics())); }
        public static Vector3 Transform(Vector3 v, Matrix m) { return From(N.Vector3.Transform(v.ToNumerics(), m.ToNumerics())); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 a, Vector3 b) { return new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
        public static Vector3 operator *(float s, Vector3 a) { return a * s; }
        public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
    }

    public record struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public record struct Plane
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d) { Normal = normal; D = d; }
        public Plane(Vector4 value) : this(new Vector3(value.X, value.Y, value.Z), value.W) { }

        internal N.Plane ToNumerics() { return new N.Plane(Normal.ToNumerics(), D); }
    }

    public record struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        internal N.Matrix4x4 ToNumerics() { return Unsafe.As<Matrix, N.Matrix4x4>(ref this); }
        static Matrix From(N.Matrix4x4 m) { return Unsafe.As<N.Matrix4x4, Matrix>(ref m); }

        public static Matrix Identity { get { return From(N.Matrix4x4.Identity); } }

        /// <summary>
        /// Read-only in this stub, while XNA's Matrix.Translation can also be set.
        /// </summary>
        public Vector3 Translation { get { return new Vector3(M41, M42, M43); } }

        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up)
        {
            return From(N.Matrix4x4.CreateLookAt(position.ToNumerics(), target.ToNumerics(), up.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float near, float far)
        {
            return From(N.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, near, far));
        }

        public static Matrix CreateWorld(Vector3 position, Vector3 forward, Vector3 up)
        {
            return From(N.Matrix4x4.CreateWorld(position.ToNumerics(), forward.ToNumerics(), up.ToNumerics()));
        }

        public static Matrix CreateRotationY(float radians) { return From(N.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateScale(float scale) { return From(N.Matrix4x4.CreateScale(scale)); }
        public static Matrix CreateTranslation(Vector3 v) { return From(N.Matrix4x4.CreateTranslation(v.ToNumerics())); }
        public static Matrix CreateTranslation(float x, float y, float z) { return CreateTranslation(new Vector3(x, y, z)); }
        public static Matrix CreateReflection(Plane plane) { return From(N.Matrix4x4.CreateReflection(N.Plane.Normalize(plane.ToNumerics()))); }

        public static Matrix CreateShadow(Vector3 lightDirection, Plane plane)
        {
            return From(N.Matrix4x4.CreateShadow(lightDirection.ToNumerics(), N.Plane.Normalize(plane.ToNumerics())));
        }

        public static Matrix Multiply(Matrix a, Matrix b) { return a * b; }
        public static Matrix operator *(Matrix a, Matrix b) { return From(a.ToNumerics() * b.ToNumerics()); }
    }

    /// <summary>
    /// The channels sit in private fields with no R, G, B, A or PackedValue members as XNA's Color
    /// has. They are read back only through ToVector3, and the record's ToString prints none of
    /// them.
    /// </summary>
    public readonly record struct Color
    {
        readonly byte r, g, b, a;

        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }
        public Color(Color rgb, byte a) : this(rgb.r, rgb.g, rgb.b, a) { }
        public Color(Color rgb, float a) : this(rgb, ToByte(a)) { }

        static byte ToByte(float value) { return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f); }

        public Vector3 ToVector3() { return new Vector3(r / 255f, g / 255f, b / 255f); }

        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
    }

    public record struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public bool Intersects(Rectangle o)
        {
            return o.X < X + Width && X < o.X + o.Width && o.Y < Y + Height && Y < o.Y + o.Height;
        }
    }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = Pi / 2;
        public const float TwoPi = Pi * 2;

        public static float ToRadians(float degrees) { return degrees * (Pi / 180f); }
        public static float ToDegrees(float radians) { return radians * (180f / Pi); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Distance(float a, float b) { return Math.Abs(a - b); }
    }
}
