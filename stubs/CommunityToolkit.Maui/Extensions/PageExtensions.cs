// Stand-in for CommunityToolkit.Maui (not served here): finds the page the user sees, for the popup service to open popups over it.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Extensions;

static class PageExtensions
{
    internal static Page GetCurrentPage(this Window window)
    {
        return (window.Navigation.ModalStack.LastOrDefault() ?? window.Page)?.GetInnermostPage();
    }

    static Page GetInnermostPage(this Page page)
    {
        return page switch
        {
            FlyoutPage flyoutPage when flyoutPage.Detail is not null => flyoutPage.Detail.GetInnermostPage(),
            Shell shell when shell.CurrentPage is not null => shell.CurrentPage.GetInnermostPage(),
            NavigationPage navigationPage when navigationPage.CurrentPage is not null => navigationPage.CurrentPage.GetInnermostPage(),
            TabbedPage tabbedPage when tabbedPage.CurrentPage is not null => tabbedPage.CurrentPage.GetInnermostPage(),
            _ => page
        };
    }
}
