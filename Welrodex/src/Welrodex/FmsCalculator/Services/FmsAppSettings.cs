/*
 * Reads calculator settings by name from the app settings service, falling back to fixed defaults
 * when a setting is missing, and derives the slider entry layout from one hide flag.
 */
using Welrodex.FmsCalculator.Enums;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;

namespace Welrodex.FmsCalculator.Services;

public class FmsAppSettings : IFmsAppSettings
{
    private readonly IAppSettingsService _appSettings;
    private readonly IFileAccessService _fileAccessService;

    public FmsAppSettings(IAppSettingsService appSettings, IFileAccessService fileAccessService)
    {
        _appSettings = appSettings;
        _fileAccessService = fileAccessService;
    }

    public string FormulasUsedPageLocation => _appSettings.GetStringValueForSettingByNameWithDefault("FormulasUsedPageLocation", "html/formulasUsed.html");

    /// <summary>
    /// The default folder is CalculationConfigurations under the current config assets location,
    /// joined with the file service's path combiner.
    /// </summary>
    public string CalculationConfigurationsFolderLocation => _appSettings.GetStringValueForSettingByNameWithDefault("CalculationConfigurationsFolderLocation",
        _fileAccessService.CombinePaths(new [] {_fileAccessService.CurrentConfigAssetsLocation,"CalculationConfigurations"}));

    public string FmsCutsCsvFileName => _appSettings.GetStringValueForSettingByNameWithDefault("FMSCutsCsvFileName", "FMSCuts.csv");
    /// <summary>
    /// The setting name differs from the property name; the default is two comma-separated cycle
    /// ranges.
    /// </summary>
    public string AllowedCalculationCycleRange => _appSettings.GetStringValueForSettingByNameWithDefault("HighestAllowedCalculationCycle", "95-131,224-296");

    /// <summary>
    /// The default "1" is parsed as an FmsNavMode; any text that fails to parse gives Bottom.
    /// </summary>
    public FmsNavMode FmsNavMode => !Enum.TryParse(_appSettings.GetStringValueForSettingByNameWithDefault("UseNavBarButtons", "1"), out FmsNavMode navMode)
        ? FmsNavMode.Bottom
        : navMode;

    public bool HideSliderParameterSliders => _appSettings.GetBooleanValueForSettingByName("HideSliderParameterSliders");
    public bool ShowSliderParameterSliders => !HideSliderParameterSliders;

    /// <summary>
    /// With sliders shown, the entry fills its space and its text aligns to the end; with sliders
    /// hidden, it sits at the start and its text is centered.
    /// </summary>
    public LayoutOptions SliderEntryHorizontalOptions => ShowSliderParameterSliders
        ? LayoutOptions.Fill
        : LayoutOptions.Start;

    public TextAlignment SliderEntryTextAlignment => ShowSliderParameterSliders
        ? TextAlignment.End
        : TextAlignment.Center;
}
