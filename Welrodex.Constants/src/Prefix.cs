/*
 * Substitutes every %CURRENT_ENV% in a string with BuildSettings.RestAppId and
 * BuildSettings.EmcmsEnvironmentId joined by '/'.
 */
using Welrodex.Settings;

namespace Welrodex.Constants;

public static class Prefix
{
    public const string CurrentEnvironment = "%CURRENT_ENV%";
    public const string DefaultRoot = "%DEFAULT_ROOT%";

    public static string ReplaceCurrentEnvironment(string value)
    {
        var currentEnv = BuildSettings.RestAppId + "/" + BuildSettings.EmcmsEnvironmentId;
        
        return value.Replace(CurrentEnvironment, currentEnv);
    }
}
