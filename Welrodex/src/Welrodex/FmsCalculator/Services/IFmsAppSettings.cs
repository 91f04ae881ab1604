/*
 * Read-only FMS settings: page, folder and CSV file locations; the allowed cycle range as a
 * string; the nav-mode flags; and slider visibility and layout. Hide and Show sliders are separate
 * flags.
 */
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Models;

namespace Welrodex.FmsCalculator.Services;

public interface IFmsAppSettings
{
    string FormulasUsedPageLocation { get; }
    string CalculationConfigurationsFolderLocation { get; }
    string FmsCutsCsvFileName { get; }
    string AllowedCalculationCycleRange { get; }
    FmsNavMode FmsNavMode { get; }
    bool HideSliderParameterSliders { get; }
    bool ShowSliderParameterSliders { get; }
    LayoutOptions SliderEntryHorizontalOptions { get; }
    TextAlignment SliderEntryTextAlignment { get; }
}
