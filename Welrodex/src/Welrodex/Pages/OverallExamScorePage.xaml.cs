/*
 * Sets up an exam score page: the constructor takes its view model from the app's service
 * container and its title from an optional navigation parameter, and each appearance runs the view
 * model's appearing command.
 */
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages;

public partial class OverallExamScorePage : BackgroundImageBase
{
    public OverallExamScorePage(NavigationParameter? parameters = null)
    {
        InitializeComponent();

        BindingContext = App.ServiceProvider.GetRequiredService<OverallExamScorePageViewModel>();
        Title = parameters?.ContentPageTitle ?? "Exam Score";
    }

    protected override void OnAppearing()
    {
        // If the binding context has been replaced by another type, appearing does nothing.
        if (BindingContext is not OverallExamScorePageViewModel viewModel)
        {
            return;
        }

        viewModel.AppearingCommand.Execute(null);
    }
}
