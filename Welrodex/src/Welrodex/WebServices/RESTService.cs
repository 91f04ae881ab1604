// GET requests against a REST service: {url}{ServiceUrl}/{operation}?{parameters}, or against any full Uri.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace WELRODEX.WebServices
{
    public class RESTService
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The service's base address, e.g. ApplicationSettings.RESTUrl.
        /// </summary>
        protected string Url { get; }

        /// <summary>
        /// The service's path under Url, e.g. "applocker.svc".
        /// </summary>
        public virtual string ServiceUrl => string.Empty;

        public RESTService(string url)
        {
            Url = url;
        }

        public async Task<JContainer> ExecuteGetServiceForJSONResult(string operation, Dictionary<string, object> parameters)
        {
            return await ExecuteGetServiceForJSONResult(BuildUri(operation, parameters), null);
        }

        public async Task<Stream> ExecuteGetServiceForStreamResult(string operation, Dictionary<string, object> parameters)
        {
            return await ExecuteModifiedGetForStreamResults(BuildUri(operation, parameters));
        }

        /// <summary>
        /// Sends the request and parses the answer as a JSON object or array; parameters are added to the query.
        /// </summary>
        public static async Task<JContainer> ExecuteGetServiceForJSONResult(Uri uri, Dictionary<string, object> parameters)
        {
            using (HttpResponseMessage response = await SendAsync(AddQuery(uri.ToString(), parameters), HttpCompletionOption.ResponseContentRead))
            {
                return (JContainer)JToken.Parse(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Sends the request and hands back the answer's body unread; the caller owns and disposes the stream.
        /// </summary>
        public static async Task<Stream> ExecuteModifiedGetForStreamResults(Uri uri)
        {
            HttpResponseMessage response = await SendAsync(uri.ToString(), HttpCompletionOption.ResponseHeadersRead);
            return await response.Content.ReadAsStreamAsync();
        }

        static async Task<HttpResponseMessage> SendAsync(string uri, HttpCompletionOption completionOption)
        {
            HttpResponseMessage response;
            try
            {
                response = await client.GetAsync(uri, completionOption);
            }
            catch (TaskCanceledException)
            {
                throw new RESTTimeoutException($"The request to {uri} has timed out.");
            }

            if (!response.IsSuccessStatusCode)
            {
                response.Dispose();
                throw new RESTServiceFailException($"{uri} answered {(int)response.StatusCode} {response.ReasonPhrase}.");
            }
            return response;
        }

        Uri BuildUri(string operation, Dictionary<string, object> parameters)
        {
            string baseUrl = Url.EndsWith("/") ? Url : Url + "/";
            string service = string.IsNullOrEmpty(ServiceUrl) ? string.Empty : ServiceUrl.Trim('/') + "/";
            return new Uri(AddQuery(baseUrl + service + operation, parameters));
        }

        static string AddQuery(string uri, Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return uri;
            return uri + (uri.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty)));
        }
    }
}
