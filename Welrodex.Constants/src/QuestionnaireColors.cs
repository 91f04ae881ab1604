/*
 * Supplies foreground and background colour pairs for questionnaire states, each parsed from an
 * ARGB hex string on every read; DefaultBg has zero alpha, so it is fully transparent.
 */
using Microsoft.Maui.Graphics;

namespace Welrodex.Constants;

public static class QuestionnaireColors
{
    public static Color Default => Color.FromArgb("#ff212529");
    public static Color DefaultBg => Color.FromArgb("#00000000");

    public static Color Disabled => Color.FromArgb("#ff2b2f32");
    public static Color DisabledBg => Color.FromArgb("#ffe2e3e5");

    public static Color Success => Color.FromArgb("#ff0a3622");
    public static Color SuccessBg => Color.FromArgb("#ffd1e7dd");

    public static Color Danger => Color.FromArgb("#ff58151c");
    public static Color DangerBg => Color.FromArgb("#fff8d7da");
}
