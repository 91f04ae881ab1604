using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// An interface for a service that implements HTTP requests.
    /// </summary>
    public interface IRestService
    {
        /// <summary>
        /// Generic GET HTTP request that executes the get request and returns a JSON result object.
        /// </summary>
        /// <param name="serviceName">The URL of the request.</param>
        /// <param name="parameters">Optional argument of query string parameters for additional state.</param>
        /// <returns></returns>
        Task<object> ExecuteGetServiceForJsonResult(string serviceName, Dictionary<string, object> parameters = null);

        /// <summary>
        /// Generic GET HTTP request that executes the get request and returns a Stream result object containing
        /// the raw bytes of the response content.
        /// </summary>
        /// <param name="serviceName">The URL of the request.</param>
        /// <param name="parameters">Optional argument of query string parameters for additional state.</param>
        /// <returns></returns>
        Task<Stream> ExecuteGetServiceForStreamResult(string serviceName, Dictionary<string, object> parameters = null);
    }
}
