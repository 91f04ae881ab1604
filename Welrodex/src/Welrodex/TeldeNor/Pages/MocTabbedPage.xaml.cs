/*
 * Hosts a Moc in a tabbed page whose view model comes from the app's service provider. The Moc is
 * set on the view model before the XAML loads, and each appearance is forwarded to the view
 * model's command with the page itself as the parameter.
 */
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Navigation;
using Welrodex.TeldeNor.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Controls.Xaml;

namespace Welrodex.TeldeNor.Pages;

public partial class MocTabbedPage : Microsoft.Maui.Controls.TabbedPage
{
    private readonly MocTabbedPageViewModel _viewModel;
    public int LastPage { get; set; }

    public MocTabbedPage(Moc moc, NavigationParameter? parameters = null)
    {
        var viewModel = App.ServiceProvider.GetRequiredService<MocTabbedPageViewModel>();
        _viewModel = viewModel;
        viewModel.Moc = moc;

        InitializeComponent();

        // These Android-only settings put the tabs at the bottom and turn off swiping and animated
        // scrolling between them.
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
        On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().SetIsSmoothScrollEnabled(false);

        BindingContext = viewModel;
        // The title falls back from the navigation parameter to the Moc's title, then to "MOC".
        Title = parameters?.ContentPageTitle ?? moc.Title ?? "MOC";
    }

    protected override void OnAppearing()
    {
        if (BindingContext is not MocTabbedPageViewModel vm)
        {
            return;
        }

        vm.AppearingCommand.Execute(this);
    }

    protected override void OnDisappearing()
    {
        // Remembers which tab was selected. IndexOf returns -1 if the current page is not among
        // the children.
        LastPage = Children.IndexOf(CurrentPage);
    }
}
