// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): nothing to register without a platform player; calling it loads this assembly before any XAML names MediaElement.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class MediaElementAppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkitMediaElement(this MauiAppBuilder builder)
    {
        return builder;
    }
}
