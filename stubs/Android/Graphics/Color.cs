// Stand-in for Android.Graphics.Color (no Android workload here): an ARGB colour.
namespace Android.Graphics;

public readonly struct Color
{
    public Color(byte a, byte r, byte g, byte b)
    {
        A = a;
        R = r;
        G = g;
        B = b;
    }

    public byte A { get; }

    public byte R { get; }

    public byte G { get; }

    public byte B { get; }

    public static Color Argb(int alpha, int red, int green, int blue) => new((byte)alpha, (byte)red, (byte)green, (byte)blue);
}
