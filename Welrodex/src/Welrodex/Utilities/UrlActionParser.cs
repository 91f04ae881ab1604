using System;
using System.Collections.Generic;
using System.Linq;

namespace WELRODEX.Utilities
{
    /// <summary> 
    /// Parses an app url and seperates the url's component parts.
    /// </summary>
    public class UrlActionParser
    {
        private string _action;
        public string Action
        {
            get
            {
                return _action;
            }
        }

        private string _protocol;
        public string Protocol
        {
            get
            {
                return _protocol;
            }
        }

        private string _url;
        public string Url
        {
            get
            {
                return _url;
            }
        }

        public string CleanUrl
        {
            get
            {
                if (string.IsNullOrEmpty(Protocol) || string.IsNullOrEmpty(Action))
                {
                    return string.Empty;
                }

                return $"{Protocol}://{Action}";
            }
        }

        private Dictionary<string, string> _parameters;
        public Dictionary<string, string> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        public UrlActionParser(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new Exception("The provided url of the UrlActionParser must be non-empty");
            }

            _url = url;

            var protocolSplitTokens = new[] { "://", ":" };
            var urlSegments = url.Split(protocolSplitTokens, 2, StringSplitOptions.RemoveEmptyEntries);
            _protocol = (urlSegments.Length > 0) ? urlSegments[0] : string.Empty;

            var urlParts = (urlSegments.Length > 1) ? urlSegments[1] : string.Empty;

            var parameterIndex = urlParts.IndexOf("?", StringComparison.Ordinal);
            _action = parameterIndex >= 0 ? urlParts.Substring(0, parameterIndex) : urlParts;

            var parameterPairsTokenizers = new[] { "&" };
            // Without a "?" the loop sees only empty strings and skips them all, leaving an empty,
            // non-null dictionary.
            var parameterPairs = parameterIndex >= 0 ?
                urlParts.Substring(parameterIndex + 1).Split(parameterPairsTokenizers, StringSplitOptions.RemoveEmptyEntries) :
                Enumerable.Repeat(string.Empty, 10).ToArray();

            if (parameterPairs != null && parameterPairs.Length > 0)
            {
                _parameters = new Dictionary<string, string>();
                foreach (var parameterPair in parameterPairs)
                {
                    if (string.IsNullOrEmpty(parameterPair))
                    {
                        continue;
                    }

                    var keyValueTokens = new[] { "=" };
                    // "id=5" gives id and 5, "flag" or "flag=" gives an empty value, "=5" makes 5
                    // the key, and "a=b=c" gives a and b=c.
                    var parameterSplit = parameterPair.Split(keyValueTokens, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (parameterSplit.Length == 0)
                    {
                        continue;
                    }

                    var key = parameterSplit[0];
                    var value = (parameterSplit.Length > 1) ? parameterSplit[1] : string.Empty;

                    // A repeated key keeps its last value, so "?id=1&id=2" stores 2; keys match
                    // case-sensitively.
                    if (_parameters.ContainsKey(key))
                    {
                        _parameters[key] = value;
                    }
                    else
                    {
                        _parameters.Add(key, value);
                    }
                }
            }
            else
            {
                _parameters = new Dictionary<string, string>();
            }
        }

        public bool HasParameterValues
        {
            get
            {
                return Parameters.Count > 0;
            }
        }

        public string GetParameterValue(string parameter)
        {
            return GetParameterValue(parameter, null);
        }

        /// <summary> 
        /// Finds the value of the specified identifier and returns the value if found or the default value otherwise.
        /// </summary>
        /// <returns> A string containing the identifier's value if found, the default value otherwise.</returns>
        public string GetParameterValue(string parameter, string defaultValue)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                return defaultValue;
            }

            if (!Parameters.ContainsKey(parameter))
            {
                return defaultValue;
            }

            var valueToReturn = WelrodexShared.UrlDecode(Parameters[parameter]);

            // escape quotes only if were not using the xplatform interface
            if (!Settings.ApplicationSettings.UseXamarinFormsInterface)
            {
                valueToReturn = WelrodexShared.EscapeQuotes(valueToReturn);
            }

            return valueToReturn;
        }
    }
}
