/*
 * Keeps the cut-data version and cache state in MAUI Preferences under keys named after each
 * property, so the values persist across restarts.
 */
namespace Welrodex.FmsCalculator.Settings;

public static class FmsSettings
{
    private static IPreferences Preferences => Microsoft.Maui.Storage.Preferences.Default;

    public static string InstalledCutsVersion
    {
        // Returns "12.0.0" when nothing is stored, so the cuts count as installed at that version
        // until IsUpdateAvailable clears it.
        get => Preferences.Get(nameof(InstalledCutsVersion), "12.0.0");
        set => Preferences.Set(nameof(InstalledCutsVersion), value);
    }

    public static bool CutsCacheFileIsInstalled
    {
        // Defaults to true before any write.
        get => Preferences.Get(nameof(CutsCacheFileIsInstalled), true);
        set => Preferences.Set(nameof(CutsCacheFileIsInstalled), value);
    }

    public static string AvailableCutsVersion
    {
        get => Preferences.Get(nameof(AvailableCutsVersion), string.Empty);
        set => Preferences.Set(nameof(AvailableCutsVersion), value);
    }
}
