/*
 * Handles a tap on a content link. A null link is ignored. A link with a confirmation message
 * navigates only after the user picks OK. The link is then passed alone to the navigation service
 * on the main thread.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Extensions;

public static class LinkExtensions
{
    public static async Task OnClick(this Link link)
    {
        if (link == null)
        {
            return;
        }

        var navigationService = App.ServiceProvider.GetService<INavigationService>() ?? throw new InvalidOperationException("INavigationService not available.");

        if (!string.IsNullOrWhiteSpace(link.LinkNavigationConfirmMessage))
        {
            var result = await Application.Current.MainPage.DisplayAlert("Navigation", link.LinkNavigationConfirmMessage, "OK", "Cancel");
            if (!result)
            {
                return;
            }
        }

        await MainThread.InvokeOnMainThreadAsync(() =>
        {
            var links = new List<Link> { link };
            // The handler takes a list, so the single link is wrapped, and its text becomes the
            // page title.
            navigationService.LinkListPageNavigationHandler(links, new NavigationParameter { ContentPageTitle = link.LinkText });
        });
    }
}
