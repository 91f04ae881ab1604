/*
 * Backs the flyout menu: the categories of the active configuration's content database, each
 * expanding to its root links. A category with a single root link opens that link at once. A link
 * opens its content, or the list of its child links; in a learning course a link with child links
 * expands in place instead, and an optional search of the occupation data opens its career area
 * page. Viewed statuses (the stoplights) are read from the viewed content service and refreshed
 * whenever content is marked viewed, through RaiseViewedStatusUpdated.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Welrodex.Extensions;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.Links;
using Welrodex.Services.Generic;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels.Flyout;

public sealed partial class FlyoutPageMenuViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly ICategoryNavigationService _categoryNavigationService;
    private readonly ICategoryService _categoryService;
    private readonly IContentService _contentService;
    private readonly IFavoriteService _favoriteService;
    private readonly ILinkNavigationService _linkNavigationService;
    private readonly ILinkService _linkService;
    private readonly ILogger<FlyoutPageMenuViewModel> _logger;
    /// <summary>
    /// Carries FavoritesUpdatedMessage both ways and sends the scroll messages that follow an
    /// expansion.
    /// </summary>
    private readonly IMessenger _messenger;
    private readonly INavigationService _navigationService;
    private readonly IViewedContentService _viewedContentService;

    /// <summary>
    /// The menu last built, which RaiseViewedStatusUpdated refreshes.
    /// </summary>
    private static FlyoutPageMenuViewModel _current;

    /// <summary>
    /// Replaced as a whole by Fetch rather than filled in place. Appearing reads an empty
    /// collection as not yet loaded, so a configuration with no categories is fetched again on
    /// every appearance.
    /// </summary>
    [ObservableProperty] private ObservableCollection<CategoryContext> _categoriesCollection = [];

    /// <summary>
    /// Set by Fetch and false until it runs. It makes link taps expand in place and turns on the
    /// module lock checks in OpenLink.
    /// </summary>
    [ObservableProperty] private bool _applicationIsLearningCourse;

    public FlyoutPageMenuViewModel(IAlertService alertService, IAppSettingsService appSettingsService,
        ICategoryNavigationService categoryNavigationService, ICategoryService categoryService, IContentService contentService,
        IFavoriteService favoriteService, ILinkNavigationService linkNavigationService, ILinkService linkService, ILogger<FlyoutPageMenuViewModel> logger, IMessenger messenger,
        INavigationService navigationService, IViewedContentService viewedContentService)
    {
        _alertService = alertService;
        _appSettingsService = appSettingsService;
        _categoryNavigationService = categoryNavigationService;
        _categoryService = categoryService;
        _contentService = contentService;
        _favoriteService = favoriteService;
        _linkNavigationService = linkNavigationService;
        _linkService = linkService;
        _logger = logger;
        _messenger = messenger;
        _navigationService = navigationService;
        _viewedContentService = viewedContentService;

        // The static reference always points at the most recently constructed instance, so
        // RaiseViewedStatusUpdated refreshes only that menu.
        _current = this;
    }

    /// <summary>
    /// Tells the menu that the viewed status of a link changed, so its stoplights show it.
    /// </summary>
    public static void RaiseViewedStatusUpdated(Guid linkId)
    {
        // Does nothing until a menu view model has been constructed.
        _current?.RaiseViewStatusUpdatedForAllCategories();
    }

    /// <summary>
    /// Reads the viewed status of every category and of every link the menu has loaded again.
    /// </summary>
    public async void RaiseViewStatusUpdatedForAllCategories()
    {
        try
        {
            // Copies are iterated, so a collection changed during the awaits does not break the
            // loop.
            foreach (var categoryContext in CategoriesCollection.ToList())
            {
                // A category that was never expanded has an empty RootLinks, so only its own
                // status is read again.
                categoryContext.ViewedStatus = await _viewedContentService.GetCategoryViewedStatus(categoryContext.Category);

                foreach (var linkContext in categoryContext.RootLinks.ToList())
                {
                    // Recurses into the learning-course children that have been loaded under each
                    // root link.
                    await RefreshViewedStatus(linkContext);
                }
            }
        }
        catch (Exception e)
        {
            // Callers do not await this method, so failures end here. The items reached before the
            // failure keep their new status.
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    private async Task RefreshViewedStatus(LinkContext linkContext)
    {
        // A link that blocks viewed tracking keeps its status as it is, but its children are still
        // visited.
        if (!linkContext.BlocksViewedTracking)
        {
            linkContext.ViewedStatus = await _viewedContentService.GetLinkViewedStatus(linkContext.Link);
        }

        // LearningCourseRootLinks stays null until the link first expands. The empty fallback
        // treats that as having no children.
        foreach (var childContext in linkContext.LearningCourseRootLinks?.ToList() ?? [])
        {
            await RefreshViewedStatus(childContext);
        }
    }

    /// <summary>
    /// Loads the categories of the active configuration.
    /// </summary>
    public async Task Fetch()
    {
        try
        {
            // Course and LearningCourse both count as a learning course.
            ApplicationIsLearningCourse = _appSettingsService.AppType is ApplicationSetting.ApplicationType.Course
                or ApplicationSetting.ApplicationType.LearningCourse;

            // Statuses are awaited one category at a time, in the order the category service
            // returns them.
            var categories = await _categoryService.GetAsync();
            var categoryContexts = new ObservableCollection<CategoryContext>();

            foreach (var category in categories)
            {
                categoryContexts.Add(new CategoryContext(category)
                {
                    ViewedStatus = await _viewedContentService.GetCategoryViewedStatus(category)
                });
            }

            // A single assignment, so the menu sees one change. If any step throws, the previous
            // categories stay in place.
            CategoriesCollection = categoryContexts;
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    [RelayCommand]
    private async Task Appearing()
    {
        // An empty collection means the first load. Otherwise only the stoplights are read again.
        if (CategoriesCollection.Count == 0)
        {
            await Fetch();
        }
        else
        {
            // Not awaited, so the favorites handler is registered before the statuses finish
            // loading.
            RaiseViewStatusUpdatedForAllCategories();
        }

        // The guard stops a second registration, because the messenger throws when a recipient
        // registers twice for the same message type.
        if (_messenger.IsRegistered<FavoritesUpdatedMessage>(this))
        {
            return;
        }

        _messenger.Register<FavoritesUpdatedMessage>(this, (_, message) =>
        {
            // Messages this view model sent itself are skipped, because ToggleFavorite has already
            // set the flag.
            if (message.Source == nameof(FlyoutPageMenuViewModel))
            {
                return;
            }

            // Only the root links of categories that have been expanded are matched. Links nested
            // in LearningCourseRootLinks are not visited.
            foreach (var linkContext in CategoriesCollection.SelectMany(x => x.RootLinks)
                         .Where(x => x.Link.LinkId == message.Link.LinkId))
            {
                linkContext.Link.IsFavorite = message.Link.IsFavorite;
            }
        });
    }

    [RelayCommand]
    private void Disappearing()
    {
        // While the menu is hidden, favorites changes are not applied. Appearing registers the
        // handler again.
        _messenger.Unregister<FavoritesUpdatedMessage>(this);
    }

    /// <summary>
    /// A category was tapped: one with a single root link opens it, any other expands or collapses.
    /// </summary>
    [RelayCommand]
    private async Task SelectionChanged(CategoryContext categoryContext)
    {
        if (categoryContext?.Category == null)
        {
            return;
        }

        try
        {
            // A category that does not expand opens the first root link of the Category model, not
            // of the loaded RootLinks. With no root link, the tap does nothing.
            if (!categoryContext.Category.CategoryIsExpandable)
            {
                var rootLink = categoryContext.Category.RootLinks?.FirstOrDefault();
                if (rootLink != null)
                {
                    await OpenLink(rootLink);
                }

                return;
            }

            // Collapsing keeps the loaded links, but the next expansion loads them again from the
            // link service.
            if (categoryContext.IsExpanded)
            {
                categoryContext.IsExpanded = false;
                return;
            }

            // The loading flag is also cleared in the catch, so a failed load leaves the category
            // collapsed and not loading.
            categoryContext.ExpanderLoading = true;
            categoryContext.RootLinks = new ObservableCollection<LinkContext>(
                await _linkService.GetLinkContextsByParentIdAsync(categoryContext.Category.CategoryId, _viewedContentService));
            categoryContext.ExpanderLoading = false;
            categoryContext.IsExpanded = true;

            // Sent after IsExpanded is set, so the view can bring the expanded category into view.
            _messenger.Send(new ScrollToCategoryMessage(categoryContext));
        }
        catch (Exception e)
        {
            categoryContext.ExpanderLoading = false;
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    /// <summary>
    /// A link in the menu was tapped. In a learning course a link with child links expands in place.
    /// </summary>
    [RelayCommand]
    private async Task RootLinkSelectionChanged(LinkContext linkContext)
    {
        if (linkContext?.Link == null)
        {
            return;
        }

        try
        {
            // In a learning course a tap toggles the link. Its children are fetched again each
            // time it expands.
            if (ApplicationIsLearningCourse)
            {
                if (linkContext.LearningCourseIsExpanded)
                {
                    linkContext.LearningCourseIsExpanded = false;
                    return;
                }

                linkContext.ExpanderLoading = true;
                var childContexts = await _linkService.GetLinkContextsByParentIdAsync(linkContext.Link.LinkId, _viewedContentService);
                linkContext.ExpanderLoading = false;

                // With no children, control falls through to OpenLink. A leaf link in a course
                // therefore opens just as it does outside one.
                if (childContexts.Count > 0)
                {
                    linkContext.LearningCourseRootLinks = new ObservableCollection<LinkContext>(childContexts);
                    linkContext.LearningCourseIsExpanded = true;
                    _messenger.Send(new ScrollToLinkMessage(linkContext));
                    return;
                }
            }

            await OpenLink(linkContext.Link);
        }
        catch (Exception e)
        {
            // Clears the spinner if fetching the children or opening the link throws.
            linkContext.ExpanderLoading = false;
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    [RelayCommand]
    private async Task ToggleFavorite(Link link)
    {
        if (link == null)
        {
            return;
        }

        // The favorite service returns the new state. The message names this class as its source,
        // so this view model's own handler ignores it.
        link.IsFavorite = await _favoriteService.ToggleFavoriteAsync(link.LinkId);
        _messenger.Send(new FavoritesUpdatedMessage(link, nameof(FlyoutPageMenuViewModel)));
    }

    /// <summary>
    /// Searches the links of the configuration and lists the results.
    /// </summary>
    [RelayCommand]
    private async Task Search(string searchText)
    {
        // A blank or whitespace-only search does nothing.
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return;
        }

        var searchResults = await _linkService.SearchAsync(searchText);
        // The results open in the link list page titled "Search Results".
        _navigationService.LinkListPageNavigationHandler(searchResults,
            new NavigationParameter { ContentPageTitle = "Search Results" });
    }

    /// <summary>
    /// The optional searches of the occupation data: each opens its career area page.
    /// </summary>
    private static readonly Dictionary<Guid, (CareerAreaCategory Category, CareerAreaType Type)> CareerAreaSearches = new()
    {
        [TeldeNorConstants.NavyCareerAreaEnlistedLinkId] = (CareerAreaCategory.Enlisted, CareerAreaType.MOCByCareerArea),
        [TeldeNorConstants.NavyCareerAreaOfficerLinkId] = (CareerAreaCategory.Officer, CareerAreaType.MOCByCareerArea),
        [TeldeNorConstants.InDemandByCareerEnlistedLinkId] = (CareerAreaCategory.Enlisted, CareerAreaType.InDemand),
        [TeldeNorConstants.InDemandByCareerOfficerLinkId] = (CareerAreaCategory.Officer, CareerAreaType.InDemand)
    };

    /// <summary>
    /// Opens a link: its content, or else the list of its child links. A locked link, or in a learning course
    /// a link of a locked module, only says why.
    /// </summary>
    private async Task OpenLink(Link link)
    {
        // The module lock applies only in a learning course, and only when the link resolves to a
        // parent category.
        if (ApplicationIsLearningCourse && await _linkNavigationService.GetParentCategoryAsync(link) is { } category
            && await _categoryNavigationService.IsLockedAsync(category))
        {
            var hoursUntilAvailable = await _categoryNavigationService.GetHoursUntilNavigationIsAvailableAsync(category);
            // Message choice: with 5 hours left, the service builds the timed message for 5. At 0
            // hours, a completion lock gives the "complete" message, and any other lock asks the
            // user to finish the rest of the course.
            await _alertService.DisplayAlert("Navigation Blocked", hoursUntilAvailable > 0
                ? _categoryNavigationService.GetTimedLockNavigationPreventionMessage(hoursUntilAvailable)
                : await _categoryNavigationService.IsCompletionLockedAsync(category)
                    ? "The selected lesson is complete and cannot be viewed again."
                    : "Please complete the rest of the course before accessing this content.");
            return;
        }

        // Checked after the module lock. An empty message falls back to the configuration default,
        // but a whitespace-only message is shown as it is.
        if (link.LinkIsLocked)
        {
            await _alertService.DisplayAlert("Navigation Blocked",
                string.IsNullOrEmpty(link.LinkNavigationPreventionMessage)
                    ? _appSettingsService.DefaultNavigationPreventionMessage
                    : link.LinkNavigationPreventionMessage);
            return;
        }

        // Asks only when the link has a non-blank confirmation message. Declining stops the
        // navigation.
        if (!string.IsNullOrWhiteSpace(link.LinkNavigationConfirmMessage)
            && !await _alertService.DisplayNavigationConfirmationAlert(link.LinkNavigationConfirmMessage))
        {
            return;
        }

        // The lock and confirmation checks above also apply to the career area searches.
        if (CareerAreaSearches.TryGetValue(link.LinkId, out var careerArea))
        {
            _navigationService.CareerAreaPageNavigationHandler(careerArea.Category, careerArea.Type);
            return;
        }

        // Pushed to the root and titled with the link's text.
        var parameters = new NavigationParameter { ContentPageTitle = link.LinkText, PushToRoot = true };
        var content = await _contentService.GetContentByLinkIdAsync(link.LinkId);

        // Content takes precedence. A link without content goes to the parent link handler, which
        // lists its child links.
        if (content != null)
        {
            await _navigationService.ContentTypeNavigationHandler(content, parameters);
        }
        else
        {
            await _navigationService.ParentLinkNavigationHandler(link, parameters);
        }
    }
}
