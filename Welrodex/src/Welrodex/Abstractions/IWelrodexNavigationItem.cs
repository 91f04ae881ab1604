/*
 * Contract for a navigable item. Clicking it hands a Page to a caller-supplied async navigation
 * callback, optionally together with the calling page. Items also supply expandable content, a
 * first child link, a check for sequential navigation with its prevention message, the hours until
 * navigation is available, and a lock state.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Abstractions
{
    public interface IWelrodexNavigationItem
    {
        Task OnClick(Func<Page, Task> onNavigation);
        Task OnClick(Func<Page, Task> onNavigation, Page callingPage);

        Func<Page, Task> OnMasterNavigation { get; set; }
        Task<View> GetExpandedContent(Accordion owner = null);
        Guid Id { get; }

        DataTemplate ExpandedContentListViewItemTemplate { get; set; }

        Task<bool> CanNavigateSequentially();

        string NavigationPreventionMessage { get; }

        Task<Link> GetFirstChildContentLinkAsync();

        Task<int> GetHoursUntilNavigationIsAvailable();

        bool IsLocked { get; }
    }
}
