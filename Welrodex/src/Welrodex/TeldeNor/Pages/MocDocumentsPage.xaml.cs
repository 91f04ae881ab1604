/*
 * Shows the documents of one Moc. The view model comes from the app's service provider and gets
 * the Moc before the XAML loads. Its appearing command runs each time the page appears, and each
 * tapped item goes to its selection command.
 */
using CommunityToolkit.Maui.Behaviors;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Document;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.TeldeNor.Pages;

public partial class MocDocumentsPage : BackgroundImageBase
{
    private readonly MocDocumentsPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<MocDocumentsPageViewModel>();

    public MocDocumentsPage(Moc moc)
    {
        _viewModel.Moc = moc;

        InitializeComponent();

        BindingContext = _viewModel;
    }

    protected override void OnAppearing() => (BindingContext as MocDocumentsPageViewModel)?.AppearingCommand.Execute(null);

    private void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        CollectionView collectionView = (CollectionView)sender;
        if (collectionView.SelectedItem is null)
        {
            return;
        }

        // Clearing the selection lets the same item be tapped again. It also raises this handler
        // once more with nothing selected, which the null check above ends early.
        collectionView.SelectedItem = null;

        if (BindingContext is MocDocumentsPageViewModel viewModel)
        {
            viewModel.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
        }
    }
}
