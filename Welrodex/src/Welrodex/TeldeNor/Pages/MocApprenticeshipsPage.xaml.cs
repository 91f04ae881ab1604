/*
 * Shows the apprenticeships of one Moc by binding to a view model from the app's service provider,
 * passing page appearance and item taps to that view model's commands.
 */
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.TeldeNor.Pages;

public partial class MocApprenticeshipsPage : BackgroundImageBase
{
    private readonly MocApprenticeshipsPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<MocApprenticeshipsPageViewModel>();

    public MocApprenticeshipsPage(Welrodex.Models.TeldeNor.Moc moc)
    {
        // Set before binding so the view model already holds the Moc when its bindings are first
        // read.
        _viewModel.Moc = moc;

        InitializeComponent();

        BindingContext = _viewModel;
    }

    protected override void OnAppearing()
    {
        if (BindingContext is not MocApprenticeshipsPageViewModel viewModel) { return; }

        viewModel.AppearingCommand.Execute(null);
    }

    private void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        var collectionView = (CollectionView)sender;

        if (collectionView.SelectedItem is null) { return; }

        // Clearing the selection re-raises this handler with no item, which the check above ends,
        // and lets the same item be tapped again.
        collectionView.SelectedItem = null;

        if (BindingContext is not MocApprenticeshipsPageViewModel viewModel) { return; }

        // Reads the tapped item from the event arguments, since SelectedItem was just cleared.
        viewModel.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
    }
}
