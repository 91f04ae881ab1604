// Stand-in for CommunityToolkit.Maui (not served here): UseMauiCommunityToolkit registers the popup service the app injects.
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton<IPopupService, PopupService>();
        return builder;
    }
}
