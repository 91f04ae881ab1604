using Welrodex.Models.Navigation;
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages;

/// <summary>
/// A content page used for displaying, and setting application preferences.
/// </summary>
public sealed partial class PreferencesPage
{
    #region Fields

    private readonly PreferencesPageViewModel _viewModel;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initialized a new instance of the <see cref="PreferencesPage"/> class.
    /// </summary>
    /// <param name="parameters">Navigation parameters used by the <see cref="PreferencesPage"/> page.</param>
    public PreferencesPage(NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<PreferencesPageViewModel>();

        InitializeComponent();

        BindingContext = _viewModel;

        Title = parameters?.ContentPageTitle ?? "Preferences";
    }

    #endregion Constructors

    #region Methods

    /// <inheritdoc />
    protected override void OnAppearing()
    {
        if (BindingContext is not PreferencesPageViewModel viewModel)
        {
            return;
        }

        viewModel.AppearingCommand.Execute(null);
    }

    #endregion Methods
}
