/*
 * Builds the page from its view model and passes page events on as commands to that view model.
 * Each handler first checks that the binding context is that view model and otherwise does
 * nothing.
 */
using Welrodex.Pages.Templates;
using Welrodex.ViewModels.LearningCourse;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.LearningCourse;

public partial class CourseCompletionPage : BackgroundImageBase
{
    public CourseCompletionPage()
    {
        InitializeComponent();

        // GetRequiredService throws if the view model is not registered, so the page cannot be
        // built without it.
        BindingContext = App.ServiceProvider.GetRequiredService<CourseCompletionPageViewModel>();
    }

    /// <summary>
    /// Runs every time the page is shown, not only the first time.
    /// </summary>
    protected override void OnAppearing()
    {
        if (BindingContext is CourseCompletionPageViewModel viewModel)
        {
            viewModel.AppearingCommand.Execute(null);
        }
    }

    /// <summary>
    /// Runs validation on every text change, with no delay between keystrokes.
    /// </summary>
    private void Entry_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (BindingContext is CourseCompletionPageViewModel viewModel)
        {
            viewModel.ValidateCommand.Execute(null);
        }
    }

    private void Entry_Name_OnTextChanged(object sender, TextChangedEventArgs eventArgs)
    {
        if (BindingContext is CourseCompletionPageViewModel viewModel)
        {
            viewModel.CertificationValidationModelHandlerCommand.Execute(null);
        }
    }
}
