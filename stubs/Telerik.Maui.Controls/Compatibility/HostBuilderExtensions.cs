// Stand-in for Telerik UI for .NET MAUI (not served here): UseTelerik has no handlers to register without a platform; calling it loads this assembly before any XAML names a Telerik control.
using Microsoft.Maui.Hosting;

namespace Telerik.Maui.Controls.Compatibility;

public static class HostBuilderExtensions
{
    public static MauiAppBuilder UseTelerik(this MauiAppBuilder builder)
    {
        return builder;
    }
}
