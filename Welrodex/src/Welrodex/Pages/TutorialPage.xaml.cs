using Welrodex.Models.Navigation;
using Welrodex.ViewModels;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Page = Microsoft.Maui.Controls.Page;

namespace Welrodex.Pages;

/// <summary>
/// The Tutorial Page.
/// </summary>
public sealed partial class TutorialPage : ContentPage
{
    private readonly TutorialPageViewModel _viewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="TutorialPage"/> class.
    /// </summary>
    /// <param name="tutorialResourcePath">The XAML resource path for the Tutorial.</param>
    /// <param name="parameters">The Navigation Parameters.</param>
    /// <param name="callingPage">The calling page.</param>
    public TutorialPage(string tutorialResourcePath, NavigationParameter? parameters = null, Page? callingPage = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<TutorialPageViewModel>();
        InitializeComponent();

        On<iOS>().SetUseSafeArea(true);
        CarouselViewReference.IndicatorView = IndicatorViewReference;
        BindingContext = _viewModel;
        Title = parameters?.ContentPageTitle ?? string.Empty;

        _viewModel.TutorialResourcePath = tutorialResourcePath;
        _viewModel.CallingPage = callingPage;
    }

    /// <inheritdoc />
    protected override void OnAppearing()
    {
        if (BindingContext is not TutorialPageViewModel viewModel)
        {
            return;
        }
        viewModel.AppearingCommand.Execute(null);
    }

    /// <inheritdoc />
    protected override void OnDisappearing()
    {
        if (BindingContext is not TutorialPageViewModel viewModel)
        {
            return;
        }
        viewModel.DisappearingCommand.Execute(null);
    }
}
