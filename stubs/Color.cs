// Stand-in for the XNA Game Studio 2.0 framework (not the real library): a colour with the float
// constructors the game calls (channels from 0 to 1, larger values clamped).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color : IEquatable<Color>
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public Color(float r, float g, float b, float a)
        {
            R = ToByte(r);
            G = ToByte(g);
            B = ToByte(b);
            A = ToByte(a);
        }

        static byte ToByte(float channel) => (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);

        public static Color LightGray => new Color(211 / 255f, 211 / 255f, 211 / 255f);

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
        public override string ToString() => "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}";
    }
}
