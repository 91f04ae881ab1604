/*
 * Builds the learning course's tab bar, adapted from the older version's
 * LearningCourseMainTabbedPage: Course (the course's welcome page in its own navigation stack, into
 * which the navigation service pushes course content), Completion when course completion is
 * enabled, and Exit when another configuration lies beneath the course. Choosing Exit boots the
 * default configuration; with none to return to, the Course tab is selected again.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.LearningCourse;
using Welrodex.Pages.WebViews;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels.LearningCourse;

public partial class CourseTabbedPageViewModel : ViewModelBase
{
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly ILogger<CourseTabbedPageViewModel> _logger;
    private readonly INavigationService _navigationService;

    private CourseTabbedPage _tabbedPage;

    /// <summary>
    /// Set when an exit is accepted, so repeated exit requests are ignored while it runs.
    /// </summary>
    private bool _exitInProgress;

    /// <summary>
    /// The Course tab: a navigation page whose root is the course's welcome page.
    /// </summary>
    public Page CoursePage { get; private set; }

    public CourseTabbedPageViewModel(
        IAppConfigurationService appConfigurationService,
        IAppSettingsService appSettingsService,
        ILogger<CourseTabbedPageViewModel> logger,
        INavigationService navigationService)
    {
        _appConfigurationService = appConfigurationService;
        _appSettingsService = appSettingsService;
        _logger = logger;
        _navigationService = navigationService;
    }

    /// <summary>
    /// Builds the tabs on the first appearance only; later appearances keep them as they are.
    /// </summary>
    [RelayCommand]
    private void Appearing(CourseTabbedPage tabbedPage)
    {
        if (tabbedPage == null)
            return;

        _tabbedPage = tabbedPage;
        if (tabbedPage.Children.Count > 0)
        {
            CoursePage ??= tabbedPage.Children.FirstOrDefault(x => x.Title == "Course");
            return;
        }

        try
        {
            CoursePage = new NavigationPage(new GenericInterfacePage(_appSettingsService.HelpPageLocation,
                new NavigationParameter { ContentPageTitle = _appSettingsService.HelpPageTitle }))
            {
                Title = "Course"
            };
            tabbedPage.Children.Add(CoursePage);

            if (_appSettingsService.EnableCourseCompletion)
            {
                tabbedPage.Children.Add(new NavigationPage(new CourseCompletionPage()) { Title = "Completion" });
            }

            if (ExitTargetConfigurationExists())
            {
                tabbedPage.Children.Add(new NavigationPage(new CourseExitPage()) { Title = "Exit" });
            }

            tabbedPage.CurrentPage = CoursePage;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// True when a default configuration exists and it is not the course that is running.
    /// </summary>
    private bool ExitTargetConfigurationExists()
    {
        var defaultConfiguration = _appConfigurationService.GetDefaultAppConfiguration();
        var currentConfiguration = _appConfigurationService.GetLastBootedAppConfiguration();

        return defaultConfiguration != null &&
               defaultConfiguration.AppConfigurationId != currentConfiguration?.AppConfigurationId;
    }

    [RelayCommand]
    private async Task Exit()
    {
        if (_exitInProgress)
            return;

        _exitInProgress = true;
        try
        {
            if (ExitTargetConfigurationExists())
            {
                var defaultConfiguration = await _appConfigurationService.GetDefaultAppConfigurationAsync();
                await _navigationService.AppConfigurationNavigationHandler(defaultConfiguration);
                return;
            }

            if (_tabbedPage != null && CoursePage != null)
            {
                _tabbedPage.CurrentPage = CoursePage;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
        finally
        {
            _exitInProgress = false;
        }
    }
}
