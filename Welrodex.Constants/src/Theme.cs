/*
 * Lists the three selectable theme names; Themes is a single mutable list shared by all callers.
 */
namespace Welrodex.Constants;

public static class Theme
{
    public const string light = "Light";
    public const string dark = "Dark";
    public const string system = "System";
    
    public static readonly List<string> Themes = [light, dark, system];
}
