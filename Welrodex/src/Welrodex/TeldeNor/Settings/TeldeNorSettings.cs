/*
 * Holds fourteen boolean ready flags that survive restarts by storing them in MAUI Preferences.
 * Each property uses its own name as the storage key. A key that was never written reads as false.
 * Purge writes false to all fourteen flags, so the app treats every data set as not loaded again.
 */
using Microsoft.Maui.Storage;

namespace Welrodex.TeldeNor.Settings;

public static class TeldeNorSettings
{
    /// <summary>
    /// This resolves Preferences.Default again on every property access.
    /// </summary>
    private static IPreferences Preferences => Microsoft.Maui.Storage.Preferences.Default;

    /// <summary>
    /// Because nameof sets the key, renaming a property changes its key, and any value saved under
    /// the old name then reads as false.
    /// </summary>
    public static bool StructureReady { get => Preferences.Get(nameof(StructureReady), default(bool)); set => Preferences.Set(nameof(StructureReady), value); }
    /// <summary>
    /// BackgroundService sets this once a build run ends with no failed jobs.
    /// </summary>
    public static bool DataReady { get => Preferences.Get(nameof(DataReady), default(bool)); set => Preferences.Set(nameof(DataReady), value); }
    public static bool CareerDataReady { get => Preferences.Get(nameof(CareerDataReady), default(bool)); set => Preferences.Set(nameof(CareerDataReady), value); }
    public static bool CareerAreaDataReady { get => Preferences.Get(nameof(CareerAreaDataReady), default(bool)); set => Preferences.Set(nameof(CareerAreaDataReady), value); }
    public static bool CivEquivDataReady { get => Preferences.Get(nameof(CivEquivDataReady), default(bool)); set => Preferences.Set(nameof(CivEquivDataReady), value); }
    public static bool CredentialDataReady { get => Preferences.Get(nameof(CredentialDataReady), default(bool)); set => Preferences.Set(nameof(CredentialDataReady), value); }
    public static bool DocumentDataReady { get => Preferences.Get(nameof(DocumentDataReady), default(bool)); set => Preferences.Set(nameof(DocumentDataReady), value); }
    public static bool FedOccDataReady { get => Preferences.Get(nameof(FedOccDataReady), default(bool)); set => Preferences.Set(nameof(FedOccDataReady), value); }
    public static bool InDemandDataReady { get => Preferences.Get(nameof(InDemandDataReady), default(bool)); set => Preferences.Set(nameof(InDemandDataReady), value); }
    public static bool JobDataReady { get => Preferences.Get(nameof(JobDataReady), default(bool)); set => Preferences.Set(nameof(JobDataReady), value); }
    public static bool MocDataReady { get => Preferences.Get(nameof(MocDataReady), default(bool)); set => Preferences.Set(nameof(MocDataReady), value); }
    public static bool MscDataReady { get => Preferences.Get(nameof(MscDataReady), default(bool)); set => Preferences.Set(nameof(MscDataReady), value); }
    public static bool RelatedSitesDataReady { get => Preferences.Get(nameof(RelatedSitesDataReady), default(bool)); set => Preferences.Set(nameof(RelatedSitesDataReady), value); }
    public static bool UsmapDataReady { get => Preferences.Get(nameof(UsmapDataReady), default(bool)); set => Preferences.Set(nameof(UsmapDataReady), value); }

    /// <summary>
    /// Purge writes false instead of removing the keys, but reads after a purge still give false,
    /// the same result as a key that was never set.
    /// </summary>
    public static void Purge()
    {
        StructureReady = false;
        DataReady = false;
        CareerDataReady = false;
        CareerAreaDataReady = false;
        CivEquivDataReady = false;
        CredentialDataReady = false;
        DocumentDataReady = false;
        FedOccDataReady = false;
        InDemandDataReady = false;
        JobDataReady = false;
        MocDataReady = false;
        MscDataReady = false;
        RelatedSitesDataReady = false;
        UsmapDataReady = false;
    }
}
