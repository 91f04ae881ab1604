/*
 * Shows a Msc on a background-image page, taking its view model from the service provider and
 * setting the Msc on it before the XAML loads.
 */
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor.Msc;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;

namespace Welrodex.TeldeNor.Pages;

public partial class MscPage : BackgroundImageBase
{
    private readonly MscPageViewModel _viewModel;

    public MscPage(Msc msc, NavigationParameter? parameters = null)
    {
        var viewModel = App.ServiceProvider.GetRequiredService<MscPageViewModel>();
        _viewModel = viewModel;
        viewModel.Msc = msc;

        InitializeComponent();
        BindingContext = viewModel;
        // The title falls back from the navigation parameter to the Msc's own title, then to
        // "MSC".
        Title = parameters?.ContentPageTitle ?? msc.Title ?? "MSC";
    }
}
