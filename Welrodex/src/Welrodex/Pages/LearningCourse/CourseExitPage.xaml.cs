/*
 * Gives the exit tab the CourseTabbedPageViewModel resolved from the app's service provider as its
 * binding context.
 */
using Welrodex.ViewModels.LearningCourse;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.LearningCourse;

public partial class CourseExitPage
{
    public CourseExitPage()
	{
        InitializeComponent();
        BindingContext = App.ServiceProvider.GetRequiredService<CourseTabbedPageViewModel>();
    }
}
