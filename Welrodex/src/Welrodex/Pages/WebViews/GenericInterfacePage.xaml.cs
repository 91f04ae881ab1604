/*
 * Hosts a web view whose loading and navigation are handled by a view model resolved from the
 * app's service provider. The constructor stores the target path, title and parameters on that
 * view model and gives it this page. Appearing then passes the path to the view model,
 * disappearing passes the web view, and each navigation event is forwarded with its arguments.
 */
using Welrodex.Controls.ContentWebView;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels.WebViews;
using Microsoft.Extensions.DependencyInjection;
using ContentWebView = Welrodex.Controls.ContentWebView.ContentWebView;

namespace Welrodex.Pages.WebViews;

public sealed partial class GenericInterfacePage : BackgroundImageBase
{
    public GenericInterfacePage(string targetPath, NavigationParameter parameters = default, bool emcmsSource = false)
    {
        InitializeComponent();

        BindingContext = App.ServiceProvider.GetRequiredService<GenericInterfacePageViewModel>();

        // Parameters defaults to null, so the title falls back to an empty string when none are
        // passed.
        Title = parameters?.ContentPageTitle ?? "";
        TargetPath = targetPath;

        if (BindingContext is not GenericInterfacePageViewModel viewModel) return;
        viewModel.CurrentPage = this;
        viewModel.EmcmsSource = emcmsSource;
        viewModel.NavigationParameters = parameters;
    }

    public ContentWebView WebView => GenericInterfacePageView;

    public string TargetPath { get; }

    protected override void OnAppearing()
    {
        if (BindingContext is not GenericInterfacePageViewModel viewModel) return;
        viewModel.AppearingCommand.Execute(TargetPath);
    }

    protected override void OnDisappearing()
    {
        if (BindingContext is not GenericInterfacePageViewModel viewModel) return;
        viewModel.DisappearingCommand.Execute(WebView);
    }

    private void ContentWebView_OnNavigating(object sender, WebNavigatingEventArgs eventArgs)
    {
        if (BindingContext is not GenericInterfacePageViewModel viewModel) return;
        viewModel.NavigatingCommand.Execute(eventArgs);
    }
}
