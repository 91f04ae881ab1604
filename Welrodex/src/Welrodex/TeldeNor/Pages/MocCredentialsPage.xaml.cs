/*
 * Shows a Moc's credentials: the view model comes from the app's service container, receives the
 * Moc and is bound, and appearing and item taps run its commands.
 */
using Welrodex.Models.TeldeNor;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.TeldeNor.Pages;

public partial class MocCredentialsPage : BackgroundImageBase
{
    private readonly MocCredentialsPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<MocCredentialsPageViewModel>();

    public MocCredentialsPage(Moc moc)
    {
        // The Moc is set before InitializeComponent and binding, so the first binding pass sees
        // it.
        _viewModel.Moc = moc;
        InitializeComponent();
        BindingContext = _viewModel;
    }

    protected override void OnAppearing()
    {
        if (BindingContext is MocCredentialsPageViewModel viewmodel)
        {
            viewmodel.AppearingCommand.Execute(null);
        }
    }

    private void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        if (sender is not CollectionView collectionView
            || collectionView.SelectedItem is null)
            return;

        // Clearing lets the same item be tapped again; the SelectionChanged this raises stops at
        // the null check above.
        collectionView.SelectedItem = null;

        if (BindingContext is not MocCredentialsPageViewModel viewModel) return;

        // eventArgs still holds the tapped item after the clear.
        viewModel.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
    }
}
