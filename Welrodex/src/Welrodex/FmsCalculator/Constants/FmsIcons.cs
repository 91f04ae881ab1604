/*
 * Holds the glyph strings used as images for the FMS parameter tutorial button and for the reset,
 * max and calculate navigation buttons.
 */
namespace Welrodex.FmsCalculator.Constants;

public static class FmsIcons
{
    public static readonly string FmsParameterTutorialButtonImage = "\uf505";
    public static readonly string FmsResetNavButtonImage = "\uf117";
    public static readonly string FmsMaxNavButtonImage = "\uf789";
    public static readonly string FmsCalculateNavButtonImage = "\uf1df";

}
