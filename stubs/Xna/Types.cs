// A stand-in for the XNA Framework 4.0: the value types the game uses, with only the members it calls.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float value) { X = Y = value; }
        public Vector2(float x, float y) { X = x; Y = y; }

        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() * 397;
    }

    public struct Point
    {
        public int X, Y;

        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public int Left => X;
        public int Right => X + Width;
        public int Top => Y;
        public int Bottom => Y + Height;
        public Point Center => new Point(X + Width / 2, Y + Height / 2);

        public bool Contains(int x, int y) => X <= x && x < Right && Y <= y && y < Bottom;

        // Strict overlap: rectangles that only touch do not intersect.
        public bool Intersects(Rectangle r) => r.Left < Right && Left < r.Right && r.Top < Bottom && Top < r.Bottom;
    }

    public struct Color
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public Color(int r, int g, int b) : this() { R = Clamp(r); G = Clamp(g); B = Clamp(b); A = 255; }

        static byte Clamp(int v) => (byte)Math.Max(0, Math.Min(255, v));

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(128, 128, 128);
        public static Color Khaki => new Color(240, 230, 140);
        public static Color Goldenrod => new Color(218, 165, 32);
        public static Color Green => new Color(0, 128, 0);
        public static Color Red => new Color(255, 0, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color DarkGray => new Color(169, 169, 169);
        public static Color DarkGreen => new Color(0, 100, 0);
        public static Color DarkRed => new Color(139, 0, 0);
    }

    public static class MathHelper
    {
        public static float ToRadians(float degrees) => (float)(degrees * Math.PI / 180);
        public static float ToDegrees(float radians) => (float)(radians * 180 / Math.PI);
    }
}
