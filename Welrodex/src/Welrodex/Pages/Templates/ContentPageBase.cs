/*
 * Base of the app's content pages (BackgroundImageBase and the pages built on it, EmptyLoadingPage).
 * It adds a loading state on top of ContentPage, kept in the page's own IsBusy so the platform's
 * busy indicator shows it.
 */
namespace Welrodex.Pages.Templates;

public class ContentPageBase : ContentPage
{
    /// <summary>
    /// Whether the page is loading; the same flag as the page's IsBusy.
    /// </summary>
    public bool IsLoading
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Sets the loading state on the main thread; the state is set whether or not it is forced.
    /// </summary>
    public Task SetIsLoadingAsync(bool value, bool force = false)
    {
        return MainThread.InvokeOnMainThreadAsync(() => IsLoading = value);
    }
}
