/*
 * Holds cut records in a read-only AllRecords set and a settable Records set, along with cycle
 * bounds and async operations to refresh, check for updates and update.
 */
using Welrodex.FmsCalculator.Models;

namespace Welrodex.FmsCalculator.Services;

public interface IFmsCutsDatabase
{
    SortedFmsCutRecordSet AllRecords { get; }
    SortedFmsCutRecordSet Records { get; set; }

    int LowestCycle { get; }
    int HighestCycle { get; }

    Task RefreshCutsFromCache();
    Task<bool> IsUpdateAvailable();
    Task<bool> UpdateRecords();
}
