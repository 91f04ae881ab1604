/*
 * Looks up an entry in the running application's resource dictionary and returns it as a Color or
 * Style. It returns null when there is no current application, the key is absent, or the value is
 * of another type.
 */
namespace Welrodex.Helpers;

public static class ResourceDictionaryHelper
{
    public static Color? GetXamlResourceColor(string resourceKey)
    {
        if (Application.Current == null || !Application.Current.Resources.TryGetValue(resourceKey, out object? value))
        {
            return null;
        }

        return value as Color;
    }

    public static Style? GetXamlResourceStyle(string resourceKey)
    {
        if (Application.Current == null || !Application.Current.Resources.TryGetValue(resourceKey, out object? value))
        {
            return null;
        }

        return value as Style;
    }
}
