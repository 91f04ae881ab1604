/*
 * Runs the start-up load of default parameters and then fills the cuts database from its cache,
 * logging any failure instead of throwing it.
 */
using Welrodex.FmsCalculator.Parameters;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Services;

public class FmsBootService : IFmsBootService
{
    private readonly IFmsCutsDatabase _fmsCutsDatabase;
    private readonly ILogger<FmsBootService> _logger;

    public FmsBootService(IFmsCutsDatabase fmsCutsDatabase, ILogger<FmsBootService> logger)
    {
        _fmsCutsDatabase = fmsCutsDatabase;
        _logger = logger;
    }

    public async Task LoadDefaultParameters()
    {
        try
        {
            var parametersLoader = new ParametersLoader();
            // Default parameters load before the cuts; an exception here skips the cuts refresh.
            await parametersLoader.GetDefaultParameters();
            await _fmsCutsDatabase.RefreshCutsFromCache();
        }
        catch (Exception exception)
        {
            _logger.LogError("Exception: {message}",  exception.Message);
        }
    }
}
