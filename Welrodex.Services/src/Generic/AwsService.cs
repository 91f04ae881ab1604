using System.Net;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Generic;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrodex.Services.Generic;

/// <summary>
/// Supplies the AWS environment (S3 endpoint, bucket, region, credentials) the configurations are stored in:
/// the copy kept in secure storage, or a fresh one from the EMCMS REST service.
/// </summary>
public sealed class AwsService(
    ICredentialsService credentialsService,
    IRestService restService,
    ILogger<AwsService> logger) : IAwsService
{
    private readonly ICredentialsService _credentialsService = credentialsService;
    private readonly IRestService _restService = restService;
    private readonly ILogger<AwsService> _logger = logger;

    /// <summary>
    /// Gets the AWS environment for this app and environment id.
    /// </summary>
    /// <param name="force">Ask the server again even when a stored copy exists.</param>
    public async Task<AwsConfiguration> GetAwsConfigItem(bool force = false)
    {
        var awsConfiguration = force ? null : _credentialsService.GetAwsEnvironmentInfo();

        if (awsConfiguration != null)
        {
            return awsConfiguration;
        }

        var parameters = new Dictionary<string, object>
        {
            { "AppId", BuildSettings.RestAppId },
            { "EnvironmentId", BuildSettings.EmcmsEnvironmentId }
        };

        // Like the configuration list, the answer carries its JSON HTML-encoded as a string under "d".
        var result = (JToken)await _restService.ExecuteGetServiceForJsonResult("GetAwsConfiguration", parameters);
        awsConfiguration = JsonConvert.DeserializeObject<AwsConfiguration>(WebUtility.HtmlDecode(result.SelectToken("d").Value<string>()));

        _logger.LogInformation("AWS environment: {serviceUrl} bucket {bucketName}", awsConfiguration.ServiceUrl, awsConfiguration.BucketName);
        _credentialsService.SetAwsEnvironmentInfo(awsConfiguration);

        return awsConfiguration;
    }
}
