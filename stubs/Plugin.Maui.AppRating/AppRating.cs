// Stand-in for Plugin.Maui.AppRating (not served here): rating opens the app's store page (Android's store link, else its web page) through the launcher.
using Microsoft.Maui.ApplicationModel;

namespace Plugin.Maui.AppRating;

public static class AppRating
{
    public static IAppRating Default { get; } = new AppRatingImplementation();
}

sealed class AppRatingImplementation : IAppRating
{
    public async Task PerformRatingOnStoreAsync(string storeId)
    {
        if (!await Launcher.Default.TryOpenAsync(new Uri($"market://details?id={storeId}")))
        {
            await Launcher.Default.OpenAsync(new Uri($"https://play.google.com/store/apps/details?id={storeId}"));
        }
    }
}
