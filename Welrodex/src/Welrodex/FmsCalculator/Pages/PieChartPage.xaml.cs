/*
 * Code-behind for the FMS breakdown pie chart page. It takes its view model from the service
 * provider, binds to it, gives it the page's legend container and runs its appearing command each
 * time the page appears.
 */
using Welrodex.FmsCalculator.ViewModels;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.FmsCalculator.Pages;

public partial class PieChartPage : BackgroundImageBase
{
    private readonly PieChatPageViewModel _viewModel;

    public PieChartPage(NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<PieChatPageViewModel>();

        // This call must come before the legend container is handed over, because it creates the
        // named XAML elements.
        InitializeComponent();

        BindingContext = _viewModel;
        Title = parameters?.ContentPageTitle ?? "FMS Breakdown";
        _viewModel.LegendsContainer = LegendsContainer;
    }

    protected override void OnAppearing()
    {
        _viewModel.AppearingCommand.Execute(null);
    }
}
