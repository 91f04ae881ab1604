/*
 * Two percent-delimited tokens that stand in paths for the app root folder and the current
 * environment's root. The second token's value is %CURRENT_ENV%.
 */
namespace WELRODEX.Constants
{
    public static class Prefixes
    {
        /// <summary>
        /// Represents the root folder path for this app
        /// </summary>
        public const string DEFAULT_ROOT = "%DEFAULT_ROOT%";

        /// <summary>
        /// Represents the root folder path for the current environment/configuration the app is using
        /// </summary>
        public const string CURRENT_ENVIROMENT = "%CURRENT_ENV%";
    }
}
