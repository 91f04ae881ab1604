/*
 * Reaches the REST service for the cuts CSV. GetUpgradeAvailability fetches the app
 * configurations, finds the entry whose file name matches the configured cuts file, stores its
 * version as AvailableCutsVersion and compares it with the installed version. GetCutsFile requests
 * that file as a stream, using a key built from the app id, the environment id and the file name.
 */
using Welrodex.Interfaces.Generic;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Services;

public class FmsCutsService : IFmsCutsService
{
    private readonly IEmcmsService _emcmsService;
    private readonly IFmsAppSettings _fmsAppSettings;
    private readonly ILogger<FmsCutsService> _logger;
    private readonly IRestService _restService;

    public FmsCutsService(IEmcmsService emcmsService, IFmsAppSettings fmsAppSettings, ILogger<FmsCutsService> logger,IRestService restService)
    {
        _emcmsService = emcmsService;
        _fmsAppSettings = fmsAppSettings;
        _logger = logger;
        _restService = restService;
    }

    public async Task<bool> GetUpgradeAvailability()
    {
        var parameters = new Dictionary<string, object>()
        {
            {"AppId", Welrodex.Settings.BuildSettings.RestAppId}, {"EnvironmentId", Welrodex.Settings.BuildSettings.EmcmsEnvironmentId}
        };

        try
        {
            var webRequestResult = await _restService.ExecuteGetServiceForJsonResult(
                "GetAppConfigurations", parameters);

            // Any failure from the request, the parse or this cast is caught below and reported as
            // no update.
            var configurations = (List<Welrodex.Models.GlobalDatabase.AppConfiguration>)_emcmsService.ParseConfiguration(webRequestResult.ToString());

            var appConfiguration = configurations.FirstOrDefault(x =>
                x.FileName == _fmsAppSettings.FmsCutsCsvFileName);
            if (appConfiguration == null)
            {
                return false;
            }
            
            var appVersion = appConfiguration.Version;

            // A blank version means no update, and AvailableCutsVersion keeps its earlier value.
            if (string.IsNullOrWhiteSpace(appVersion))
                return false;

            Settings.FmsSettings.AvailableCutsVersion = appVersion;

            // Reports an update whenever no installed version is recorded.
            if (string.IsNullOrWhiteSpace(Settings.FmsSettings.InstalledCutsVersion))
                return true;

            // For example, available "13.0.0" against installed "12.0.0" gives true; equal
            // versions give true only when the cache flag is false. The string comparison is
            // ordinal.
            return !Settings.FmsSettings.AvailableCutsVersion.Equals(Settings.FmsSettings.InstalledCutsVersion) || !Settings.FmsSettings.CutsCacheFileIsInstalled;

        }
        catch (Exception exception)
        {
            _logger.LogError("Exception: {message}",  exception.Message);
            return false;
        }

    }

    public async Task<Stream> GetCutsFile()
    {
        // The key has the form appId/environmentId/fileName.
        var parameters = new Dictionary<string, object>()
        {
            {"FileKey", $"{Welrodex.Settings.BuildSettings.RestAppId}/{Welrodex.Settings.BuildSettings.EmcmsEnvironmentId}/{_fmsAppSettings.FmsCutsCsvFileName}"}
        };
        return await _restService.ExecuteGetServiceForStreamResult("GetConfiguration", parameters);
    }
}
