/*
 * Flags where Bottom is 1 and Top is 2. All equals 3, and NavOnly equals Top.
 */
namespace Welrodex.FmsCalculator.Enums;

[Flags]
public enum FmsNavMode : int
{
    None = 0,
    Bottom = 1,
    Top = 2,
    All = Bottom | Top,
    NavOnly = Top
}
