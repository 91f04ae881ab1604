/*
 * Common base of the app's view models: an ObservableObject (CommunityToolkit.Mvvm) that also gives
 * its subclasses the build conditions unqualified. It is itself registered in the container, so
 * pages and the web view client handler resolve one to set up a page's navigation bar
 * (SetupToolbar) and to mark the last active content as viewed. Services are resolved from the
 * app-wide container at call time, which keeps the constructor parameterless for the subclasses.
 *
 * Content pages of a learning course (web pages, videos, questionnaires) share the course
 * navigation kept here: the owner link of the shown content, Previous/Next toolbar items on the
 * current page that move through the course around it, a Notes item when the content has notes,
 * and the way back to the welcome page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using ApplicationSetting = Welrodex.Models.ContentDatabase.ApplicationSetting;
using ViewedContent = Welrodex.Models.ContentDatabase.ViewedContent;
using Welrodex.Models.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels;

public partial class ViewModelBase : ObservableObject
{
    private ToolbarItem _backwardToolbarItem;
    private ToolbarItem _forwardToolbarItem;
    private ToolbarItem _notesToolbarItem;

    protected static bool DebugBuild => BuildConditions.DebugBuild;

    protected static bool AndroidBuild => BuildConditions.AndroidBuild;

    /// <summary>
    /// The link whose content the page shows; null outside a course.
    /// </summary>
    public LinkContext OwnerLink { get; set; }

    /// <summary>
    /// The page this view model drives; its toolbar receives the course navigation items.
    /// </summary>
    public Page CurrentPage { get; set; }

    public NavigationParameter NavigationParameters { get; set; }

    [ObservableProperty] private bool _canGoBack;
    [ObservableProperty] private bool _canGoForward;
    [ObservableProperty] private bool _hideNavigationalButtons;
    [ObservableProperty] private bool _hasNotes;
    [ObservableProperty] private bool _noteViewIsVisible;
    [ObservableProperty] private string _noteViewSource;

    /// <summary>
    /// Shows the navigation bar with its back button and starts the page with an empty toolbar, so
    /// the page adds its own items after this call.
    /// </summary>
    public void SetupToolbar(Page page)
    {
        NavigationPage.SetHasBackButton(page, true);
        NavigationPage.SetHasNavigationBar(page, true);
        page.ToolbarItems.Clear();
    }

    /// <summary>
    /// Records the owner link's content as completely viewed (keeping an earlier completion date),
    /// brings its parent links and category up to date, and tells the flyout menu so its viewed
    /// indicator updates. A null link does nothing.
    /// </summary>
    public async void SetLastActiveContentAsViewedHandler(LinkContext ownerLink)
    {
        if (ownerLink?.Link == null)
        {
            return;
        }

        try
        {
            var viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();
            var existing = await viewedContentService.GetViewedContentForLink(ownerLink.Link);

            await viewedContentService.AddOrUpdateViewedContentAsync(new ViewedContent
            {
                ViewedContentId = existing?.ViewedContentId ?? Guid.NewGuid(),
                LinkId = ownerLink.Link.LinkId,
                ViewedContentIsComplete = true,
                DateCompleted = existing?.DateCompleted ?? DateTime.UtcNow
            });
            await App.ServiceProvider.GetRequiredService<ILinkService>().UpdateViewedStatusForParentsAsync(ownerLink.Link,
                viewedContentService, App.ServiceProvider.GetRequiredService<ICategoryService>());

            MainThread.BeginInvokeOnMainThread(() =>
                FlyoutPageMenuViewModel.RaiseViewedStatusUpdated(ownerLink.Link.LinkId));
        }
        catch (Exception ex)
        {
            App.ServiceProvider.GetService<ILogger<ViewModelBase>>()?.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// In a learning course, finds the link whose content is the page at targetPath (query and
    /// fragment left off) and makes it the owner link; both directions are open while there is one.
    /// </summary>
    public async Task InitializeOwnerLinkIfLearningCourseAsync(string targetPath)
    {
        var appSettingsService = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
        if (appSettingsService.AppType != ApplicationSetting.ApplicationType.LearningCourse ||
            string.IsNullOrWhiteSpace(targetPath))
        {
            return;
        }

        try
        {
            var path = targetPath.Split('?', '#')[0];
            var linkService = App.ServiceProvider.GetRequiredService<ILinkService>();
            var parentLink = await linkService.GetParentLinkOfContentAsync(path)
                             ?? await linkService.GetParentLinkOfContentAsync(path.TrimStart('/'))
                             ?? await linkService.GetParentLinkOfContentAsync("/" + path.TrimStart('/'));

            if (parentLink == null)
            {
                return;
            }

            OwnerLink = await linkService.GetLinkContextByIdAsync(parentLink.LinkId,
                App.ServiceProvider.GetRequiredService<IViewedContentService>());
            CanGoBack = OwnerLink != null;
            CanGoForward = OwnerLink != null;
            UpdateNavigationState();
        }
        catch (Exception ex)
        {
            App.ServiceProvider.GetService<ILogger<ViewModelBase>>()?.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Refreshes the Previous/Next commands and puts the course items on the current page's
    /// toolbar: Previous and Next in a learning course with an owner link unless the buttons or the
    /// course navigation are hidden, and Notes when the content has notes.
    /// </summary>
    public virtual void UpdateNavigationState()
    {
        BackwardActionButtonCommand.NotifyCanExecuteChanged();
        ForwardActionButtonCommand.NotifyCanExecuteChanged();

        if (CurrentPage == null)
        {
            return;
        }

        var toolbarItems = CurrentPage.ToolbarItems;
        toolbarItems.Remove(_backwardToolbarItem);
        toolbarItems.Remove(_forwardToolbarItem);
        toolbarItems.Remove(_notesToolbarItem);

        var appSettingsService = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
        if (OwnerLink != null && !HideNavigationalButtons && NavigationParameters?.HideCourseNavigation != true &&
            appSettingsService.AppType == ApplicationSetting.ApplicationType.LearningCourse)
        {
            _backwardToolbarItem ??= new ToolbarItem
            {
                Text = "Previous",
                Command = BackwardActionButtonCommand,
                IconImageSource = new FontImageSource { FontFamily = "BootstrapIcons", Glyph = "\uF284", Size = 20 }
            };
            _forwardToolbarItem ??= new ToolbarItem
            {
                Text = "Next",
                Command = ForwardActionButtonCommand,
                IconImageSource = new FontImageSource { FontFamily = "BootstrapIcons", Glyph = "\uF285", Size = 20 }
            };
            toolbarItems.Add(_backwardToolbarItem);
            toolbarItems.Add(_forwardToolbarItem);
        }

        if (HasNotes)
        {
            _notesToolbarItem ??= new ToolbarItem
            {
                Text = "Notes",
                Command = new Command(() => NoteViewIsVisible = !NoteViewIsVisible)
            };
            toolbarItems.Add(_notesToolbarItem);
        }
    }

    [RelayCommand(CanExecute = nameof(CanGoBack))]
    private async Task BackwardActionButton()
    {
        await App.ServiceProvider.GetRequiredService<ILearningCourseNavigationService>().Back(OwnerLink);
    }

    [RelayCommand(CanExecute = nameof(CanGoForward))]
    private async Task ForwardActionButton()
    {
        await App.ServiceProvider.GetRequiredService<ILearningCourseNavigationService>().Forward(OwnerLink);
    }

    /// <summary>
    /// Opens the course's welcome (help) page.
    /// </summary>
    [RelayCommand]
    private void ReturnToWelcome()
    {
        App.ServiceProvider.GetRequiredService<INavigationService>().WelcomePageNavigationHandler();
    }
}
