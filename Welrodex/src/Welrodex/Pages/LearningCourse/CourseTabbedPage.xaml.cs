/*
 * Shows the learning course as tabs with the Android tab bar at the bottom and swipe paging and
 * smooth scrolling turned off, and reports its lifecycle and tab changes to a view model from the
 * service provider. On appearing it runs the view model's appearing command with itself, then
 * listens for tab changes. When the selected tab is a navigation page showing the exit page, the
 * exit command runs. GoToCompletionPage switches tabs on the main thread.
 */
using Welrodex.ViewModels.LearningCourse;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Welrodex.Navigation;

namespace Welrodex.Pages.LearningCourse;

public sealed partial class CourseTabbedPage : INavigationMemoryPage
{
    public INavigationMemoryPage? Last { get; set; }
    public CourseTabbedPage()
    {
        InitializeComponent();
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>()
            .SetToolbarPlacement(ToolbarPlacement.Bottom);
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>()
            .SetIsSwipePagingEnabled(false);
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>()
            .SetIsSmoothScrollEnabled(false);
        BindingContext = App.ServiceProvider.GetRequiredService<CourseTabbedPageViewModel>();
    }

    private void OnCurrentPageChanged(object? sender, EventArgs eventArgs)
    {
        if (BindingContext is not CourseTabbedPageViewModel vm) return;

        // Check if current page is CourseExitPage
        if (CurrentPage is NavigationPage navPage && navPage.CurrentPage is CourseExitPage)
        {
            // User is viewing the exit screen
            vm.ExitCommand.Execute(null);
        }
    }

    protected override void OnAppearing()
    {
        if (BindingContext is not CourseTabbedPageViewModel vm) return;

        vm.AppearingCommand.Execute(this);

        // Subscribe to page changes to detect when user reaches exit screen
        CurrentPageChanged += OnCurrentPageChanged;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Unsubscribe from page changes
        CurrentPageChanged -= OnCurrentPageChanged;
    }
    
    public void GoToCompletionPage()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // Picks the first child whose title is exactly "Completion"; FirstOrDefault gives null
            // if no child has that title.
            CurrentPage = Children.FirstOrDefault(x => x.Title == "Completion");
        });
    }

}
