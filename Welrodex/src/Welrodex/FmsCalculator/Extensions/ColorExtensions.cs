/*
 * Converts a MAUI Color, whose channels are doubles, into an OxyColor by scaling each channel to a
 * byte.
 */
using Microsoft.Maui.Graphics;
using OxyPlot;

namespace Welrodex.FmsCalculator.Extensions;

public static class ColorExtensions
{
    /// <summary>
    /// Clamps after scaling, so out-of-range channels give 0 or 255 instead of wrapping; for
    /// example, 0.5 gives 127.5, which truncates to 127.
    /// </summary>
    private static byte Bound255(double i)
    {
        return (byte)Math.Min(Math.Max(i * 255, 0), 255);
    }

    public static OxyColor ToOxyColor(this Color color)
    {
        return OxyColor.FromArgb(
            Bound255(color.Alpha),
            Bound255(color.Red),
            Bound255(color.Green),
            Bound255(color.Blue)
        );
    }
}
