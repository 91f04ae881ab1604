/*
 * Keeps a sorted in-memory set of cut records and fills it from a cached CSV in app storage, from
 * the CSV packaged with the app, or from a download through IFmsCutsService. UpdateRecords writes
 * the downloaded lines to the cache file and records the installed version in FmsSettings, so a
 * later start can load the cuts while offline. When the cache file is missing, IsUpdateAvailable
 * clears the installed version, which makes the server check report an update once it finds a
 * version.
 */
using Welrodex.FmsCalculator.Models;
using Welrodex.FmsCalculator.Settings;
using Welrodex.Interfaces.Generic;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Services;

public class FmsCutsDatabase : IFmsCutsDatabase
{
    private readonly IConnectivityService _connectivityService;
    private readonly IFileAccessService _fileAccessService;
    private readonly IFmsCutsService _fmsCutsService;
    private readonly ILogger<FmsCutsDatabase> _logger;

    /// <summary>
    /// This path is inside the app package and is opened with OpenAppPackageFileAsync.
    /// </summary>
    private const string EmbeddedCutsFile  = "FmsCalculator/FMSCuts.csv";
    /// <summary>
    /// Combined with StorageLocation; UpdateRecords writes this file and RefreshCutsFromCache reads
    /// it before falling back to the packaged file.
    /// </summary>
    private const string CachedCutsFile = "FMSCutsCache.csv";

    public FmsCutsDatabase(IConnectivityService connectivityService, IFileAccessService fileAccessService, IFmsCutsService fmsCutsService, ILogger<FmsCutsDatabase> logger)
    {
        _connectivityService = connectivityService;
        _fileAccessService = fileAccessService;
        _fmsCutsService = fmsCutsService;
        _logger = logger;
        Records = new SortedFmsCutRecordSet();
    }

    public SortedFmsCutRecordSet Records { get; set; }
    public SortedFmsCutRecordSet AllRecords => Records;
    private bool IsEmpty => AllRecords is not {Count: > 0};

    /// <summary>
    /// The fixed bounds apply only while no records are loaded; otherwise the first and last
    /// records of the sorted set give the bounds.
    /// </summary>
    public int LowestCycle => IsEmpty ? 86 : AllRecords.First().Cycle;
    public int HighestCycle => IsEmpty ? 286 : AllRecords.Last().Cycle;

    public async Task RefreshCutsFromCache()
    {
        var cachedCutsFile = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, CachedCutsFile);

        // The cache branch builds a new set and swaps it in only after every line parses, so a
        // failure leaves Records as it was.
        if (_fileAccessService.FileExists(cachedCutsFile))
        {
            var newRecords = new SortedFmsCutRecordSet();
            var stream = new FileStream(cachedCutsFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            await using (stream)
            {
                var count = 0;
                using var reader = new StreamReader(stream);
                while (!reader.EndOfStream)
                {
                    count++;
                    var line = (await reader.ReadLineAsync())?.Trim();
                    // A null line throws and ends the read; exceptions from FmsCutRecord also
                    // reach the caller.
                    newRecords.Add(new FmsCutRecord(line ?? throw new InvalidOperationException()));
                }

                Records = newRecords;
                _logger.LogInformation("{count} records were processed. {records} were successfully stored", count, Records.Count);
            };
        }
        else
        {
            var stream = await FileSystem.OpenAppPackageFileAsync(EmbeddedCutsFile);
            await using (stream)
            {
                var count = 0;
                using var reader = new StreamReader(stream);
                while (!reader.EndOfStream)
                {
                    count++;
                    var line = (await reader.ReadLineAsync())?.Trim();
                    // The packaged-file branch adds to the existing Records rather than replacing
                    // the set.
                    Records.Add(new FmsCutRecord(line ?? throw new InvalidOperationException()));
                }

                _logger.LogInformation("{count} records were processed. {records} were successfully stored", count, Records.Count);
            }
        }
    }

    public async Task<bool> IsUpdateAvailable()
    {
        var cachedCutsFile = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, CachedCutsFile);
        if (!_fileAccessService.FileExists(cachedCutsFile))
        {
            // Clearing the installed version when there is no cache file lets
            // GetUpgradeAvailability treat the cuts as not installed.
            FmsSettings.InstalledCutsVersion = string.Empty;
        }

        // While offline this returns false without contacting the server.
        return _connectivityService.IsConnected && await _fmsCutsService.GetUpgradeAvailability();
    }

    public async Task<bool> UpdateRecords()
    {
        var newRecords = new SortedFmsCutRecordSet();
 
        // Offline, the cuts reload from the cache and the method returns false. If that reload
        // throws, the error is logged and the method goes on to try the download.
        if (!_connectivityService.IsConnected)
        {
            try
            {
                await RefreshCutsFromCache();
                return false;
            }
            catch (Exception exception)
            {
                _logger.LogError("Exception: {message}",  exception.Message);
            }
        }

        
        // Collects each parsed line followed by a newline; the result is written as the cache
        // file.
        var recordString = string.Empty;
        var count = 0;
        await using var stream = await _fmsCutsService.GetCutsFile();
        using var reader = new StreamReader(stream);
        
        while (!reader.EndOfStream)
        {
            // Each line has its own try block, so a bad line is logged and skipped. Both count and
            // recordString then include only the lines that parsed.
            try
            {
                var line = (await reader.ReadLineAsync())?.Trim();
                newRecords.Add(new FmsCutRecord(line ?? throw new InvalidOperationException()));
                recordString = recordString + line + "\n";
                count++;
            }
            catch (Exception exception)
            {
                _logger.LogError("Exception: {message}",  exception.Message);
            }
        }
        
        _logger.LogInformation("{count} records were processed. {records} were successfully stored", count, newRecords.Count);

        // save the cuts file, to be loaded on app restart if device is offline
        await _fileAccessService.CreateFileAsync(
            _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, CachedCutsFile), recordString.Trim());
        // The cache flag is set right after the file is written.
        FmsSettings.CutsCacheFileIsInstalled = true;

            
        await stream.FlushAsync();
        // Records is replaced only after the cache file has been written.
        Records = newRecords;
        // Copies the version found by the last GetUpgradeAvailability call, so that call must run
        // first for the stored version to match the downloaded file.
        FmsSettings.InstalledCutsVersion = FmsSettings.AvailableCutsVersion;
            
        _logger.LogInformation("FMS cuts successfully updated from server!");
        return true;
    }
}
