using System.Globalization;
using System.Net.Http;
using Welrodex.Exceptions;
using Welrodex.Interfaces.Generic;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Welrodex.Services.Generic;

/// <summary>
/// Executes GET requests against the EMCMS REST service found at <see cref="BuildSettings.RestUrl"/>;
/// each call names one operation of the service (e.g. GetAppConfigurations, GetConfiguration).
/// </summary>
public sealed class RestService(ILogger<RestService> logger) : IRestService
{
    /// <summary>
    /// One client for the whole app, so repeated requests reuse their connections.
    /// </summary>
    private static readonly HttpClient HttpClient = new();

    private readonly ILogger<RestService> _logger = logger;

    /// <summary>
    /// Sends the request and parses the response body as JSON.
    /// </summary>
    /// <returns>The parsed <see cref="JToken"/> of the response.</returns>
    public async Task<object> ExecuteGetServiceForJsonResult(string serviceName, Dictionary<string, object> parameters = null)
    {
        using var response = await SendAsync(serviceName, parameters, HttpCompletionOption.ResponseContentRead);
        return JToken.Parse(await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Sends the request and hands back the response body unread; the caller owns and disposes the stream.
    /// </summary>
    public async Task<Stream> ExecuteGetServiceForStreamResult(string serviceName, Dictionary<string, object> parameters = null)
    {
        var response = await SendAsync(serviceName, parameters, HttpCompletionOption.ResponseHeadersRead);
        return await response.Content.ReadAsStreamAsync();
    }

    private async Task<HttpResponseMessage> SendAsync(string serviceName, Dictionary<string, object> parameters, HttpCompletionOption completionOption)
    {
        var url = BuildUrl(serviceName, parameters);
        _logger.LogInformation("GET {url}", url);

        HttpResponseMessage response;
        try
        {
            response = await HttpClient.GetAsync(url, completionOption);
        }
        catch (TaskCanceledException ex) when (ex.InnerException is TimeoutException)
        {
            _logger.LogError("Timeout: {url}", url);
            throw new RestServiceTimeoutException($"The request to {serviceName} has timed out.", ex);
        }

        if (!response.IsSuccessStatusCode)
        {
            _logger.LogError("{url} answered {statusCode}", url, (int)response.StatusCode);
            response.Dispose();
            throw new RestServiceException($"{serviceName} answered {(int)response.StatusCode} {response.ReasonPhrase}.");
        }

        return response;
    }

    /// <summary>
    /// RestUrl/serviceName?key=value&amp;…, keys and values URL-encoded (a FileKey keeps its '/' as %2F).
    /// </summary>
    private static string BuildUrl(string serviceName, Dictionary<string, object> parameters)
    {
        var url = $"{BuildSettings.RestUrl.TrimEnd('/')}/{serviceName}";

        if (parameters == null || parameters.Count == 0)
        {
            return url;
        }

        return url + "?" + string.Join("&", parameters.Select(parameter =>
            $"{Uri.EscapeDataString(parameter.Key)}={Uri.EscapeDataString(Convert.ToString(parameter.Value, CultureInfo.InvariantCulture) ?? string.Empty)}"));
    }
}
