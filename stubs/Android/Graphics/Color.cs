// Stand-in for Android.Graphics.Color (no Android workload here): an ARGB colour.
namespace Android.Graphics;

/// <summary>
/// Keeps a colour as four ARGB bytes, packed into an int with alpha highest.
/// </summary>
public readonly struct Color
{
    public Color(byte a, byte r, byte g, byte b)
    {
        A = a;
        R = r;
        G = g;
        B = b;
    }

    public Color(int argb)
        : this((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb)
    {
    }

    public byte A { get; }

    public byte R { get; }

    public byte G { get; }

    public byte B { get; }

    public static Color Black => new(255, 0, 0, 0);

    public static Color White => new(255, 255, 255, 255);

    public static Color Transparent => new(0, 0, 0, 0);

    public static Color Argb(int alpha, int red, int green, int blue) => new((byte)alpha, (byte)red, (byte)green, (byte)blue);

    public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

    public static explicit operator int(Color color) => color.ToArgb();
}
