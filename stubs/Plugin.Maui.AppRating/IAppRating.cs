// Stand-in for Plugin.Maui.AppRating (not served here): the rating call the app makes.
namespace Plugin.Maui.AppRating;

public interface IAppRating
{
    Task PerformRatingOnStoreAsync(string storeId);
}
