using Welrodex.Interfaces.Generic;
using Welrodex.Models.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Welrodex.Services.Generic;

/// <summary>
/// Keeps the AWS environment configuration in the platform's secure storage, as one JSON entry.
/// </summary>
public sealed class CredentialsService(ILogger<CredentialsService> logger) : ICredentialsService
{
    private const string AwsEnvironmentInfoKey = "AwsEnvironmentInfo";

    private readonly ILogger<CredentialsService> _logger = logger;

    /// <summary>
    /// Gets the stored AWS environment configuration, or null when none was stored yet.
    /// </summary>
    public AwsConfiguration GetAwsEnvironmentInfo()
    {
        // Secure storage only reads asynchronously; run it off the calling (possibly UI) thread and wait.
        var json = Task.Run(() => SecureStorage.Default.GetAsync(AwsEnvironmentInfoKey)).GetAwaiter().GetResult();

        return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<AwsConfiguration>(json);
    }

    /// <summary>
    /// Stores the AWS environment configuration, replacing the one stored before.
    /// </summary>
    public void SetAwsEnvironmentInfo(AwsConfiguration item)
    {
        _logger.LogInformation("Storing the AWS environment information.");
        Task.Run(() => SecureStorage.Default.SetAsync(AwsEnvironmentInfoKey, JsonConvert.SerializeObject(item))).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Removes the stored AWS environment configuration.
    /// </summary>
    public void RemoveAwsEnvironmentInfo()
    {
        _logger.LogInformation("Removing the AWS environment information.");
        SecureStorage.Default.Remove(AwsEnvironmentInfoKey);
    }
}
