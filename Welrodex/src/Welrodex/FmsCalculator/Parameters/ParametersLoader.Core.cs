/*
 * Loads every calculation configuration file from the configured folder into a static list of
 * ParameterGroupMatch objects, then picks the first group matching a pay grade and cycle. Loading
 * is lazy: GetMatchedParameters triggers BuildParametersFromData only while the shared list is
 * null or empty. Both the list and the build promise are static, so every instance shares one
 * loaded set. A call that finds a build in progress awaits that build instead of starting another.
 * Errors are logged and rethrown, and debug builds also show an alert.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Welrodex.FmsCalculator.Enums;
using Microsoft.CSharp.RuntimeBinder;
using Welrodex.FmsCalculator.Services;
using Newtonsoft.Json;
using Welrodex.Constants;
using Welrodex.Exceptions;
using Welrodex.Interfaces.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Parameters;

public class ParametersLoader
{
    /// <summary>
    /// Services are resolved from App.ServiceProvider when an instance is constructed, so the
    /// provider must already be set up by then.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly IFileAccessService _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
    private readonly IFmsAppSettings _fmsAppSettings = App.ServiceProvider.GetRequiredService<IFmsAppSettings>();
    private readonly ILogger<ParametersLoader> _logger = App.ServiceProvider.GetRequiredService<ILogger<ParametersLoader>>();

    /// <summary>
    /// Replaced as a whole only after a build succeeds, so callers never see a partly filled list.
    /// </summary>
    private static List<ParameterGroupMatch> GroupMatches { get; set; }

    /// <summary>
    /// Tracks the current build so concurrent callers can wait on it; it is set to canceled on
    /// every failure path.
    /// </summary>
    private static TaskCompletionSource<bool> BuildingPromise { get; set; }
    
    /// <summary>
    /// Builds all parameters from the raw json data
    /// </summary>
    private async Task BuildParametersFromData()
    {
        try
        {
            // A build that is still running is awaited instead of repeated. If that build ends
            // canceled, this await throws, and the exception is logged and rethrown below.
            if (BuildingPromise != null && !BuildingPromise.Task.IsCompleted && !BuildingPromise.Task.IsCanceled)
            {
                await BuildingPromise.Task;
                return;
            }
            
            // A fresh promise is created before the checks, so later callers wait on this attempt.
            BuildingPromise = new TaskCompletionSource<bool>();
            
            var directory = _fmsAppSettings.CalculationConfigurationsFolderLocation;
            
            if (!_fileAccessService.DirectoryExists(directory))
            {
                // The promise is canceled before throwing, so any callers awaiting it stop rather
                // than hang.
                BuildingPromise.TrySetCanceled();
                throw new Exception(BuildConditions.DebugBuild ? $"The calculation formulas folder at {directory} could not be found. Please make sure this is present and try again." : "There was a problem loading the calculation formulas. Please contact support.");
            }

            var calculationData = _fileAccessService.GetFiles(directory).ToList();

            if (calculationData == null || calculationData.Count <= 0)
            {
                BuildingPromise.TrySetCanceled();
                throw new Exception(BuildConditions.DebugBuild
                    ? $"The calculation formulas folder at {directory} does not contain any files. Please make sure that there are some calculation json files present here and try again."
                    : "There was a problem loading the calculation formulas. Please contact support.");
            }

            // Every file in the folder must have a ".json" extension; a single other file fails
            // the whole load.
            if (calculationData.Any(x => _fileAccessService.GetFileExtension(x) != ".json"))
            {
                BuildingPromise.TrySetCanceled();
                throw new Exception(BuildConditions.DebugBuild
                    ? $"The calculation formulas folder at {directory} does not contain any JSON files. Please make sure that there are some calculation files with a .json extension present here and try again."
                    : "There was a problem loading the calculation formulas. Please contact support.");
            }
            
            var groupMatches = new List<ParameterGroupMatch>();

            foreach (var jsonFile in calculationData)
            {
                // A file whose content deserializes to null aborts the load with
                // InvalidOperationException.
                dynamic jsonObject = JsonConvert.DeserializeObject(await _fileAccessService.ReadAllTextAsync(jsonFile)) ?? throw new InvalidOperationException();
                
                ParameterGroupMatch matchedGroup = ParameterGroupMatch.FromJsonData(jsonObject);
                
                // A file for which FromJsonData returns null is skipped. Kept groups record their
                // file path so the match can be logged later.
                if (matchedGroup != null)
                {
                    matchedGroup.DataFileName = jsonFile;
                    groupMatches.Add(matchedGroup);
                }
            }
            
            GroupMatches = groupMatches;
            BuildingPromise.TrySetResult(true);
        }
        catch (Exception e)
        {
            // TrySetCanceled has no effect if the promise was already canceled or completed.
            BuildingPromise?.TrySetCanceled();
            _logger.LogError("Exception: {message}", e.Message);
            throw;
        }
    }
    
    public async Task<ParameterGroupMatch> GetMatchedParameters(FmsPayGrade payGrade, int cycle)
    {
        try
        {
            // If a build yields no groups, the list stays empty and the next call rebuilds from
            // disk.
            if (GroupMatches == null || GroupMatches.Count <= 0)
            {
                await BuildParametersFromData();
            }
            
            // The first matching group wins, so file order from GetFiles decides between
            // overlapping matches.
            var match = GroupMatches?.FirstOrDefault(x => x.IsMatch(payGrade, cycle));

            _logger.LogInformation("{payGrade} Paygrade and {cycle} Cycle matched with {match}", payGrade, cycle, match?.DataFileName);
            
            // When no group matches, this throws NullReferenceException, which goes through the
            // same log-and-rethrow path.
            return match ?? throw new NullReferenceException();
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
            
            if (BuildConditions.DebugBuild)
            {
                // only show if debug build
                await _alertService.DisplayAlert("Error", e.Message, "OK");
            }

            throw;
        }
    }

    public async Task<ParameterGroupMatch> GetDefaultParameters()
    {
        // The default set is whichever group matches pay grade E5 with cycle 256.
        return await GetMatchedParameters(FmsPayGrade.E5, 256);
    }
}
