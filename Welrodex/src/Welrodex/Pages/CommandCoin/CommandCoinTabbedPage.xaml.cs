/*
 * The command coin log: one tab per coin type, each listing its coins. The page tells its view
 * model which tab is showing and which coin was chosen.
 */
using Welrodex.Models.Navigation;
using Welrodex.ViewModels.CommandCoin;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Maui.Controls.DataGrid;

namespace Welrodex.Pages.CommandCoin;

public partial class CommandCoinTabbedPage : TabbedPage
{
    /// <summary>
    /// Each time the page appears, the view model's AppearingCommand runs, provided the binding
    /// context is still that view model.
    /// </summary>
    public CommandCoinTabbedPage(NavigationParameter? parameters = null)
    {
        InitializeComponent();

        BindingContext = App.ServiceProvider.GetRequiredService<CommandCoinTabbedPageViewModel>();

        Title = parameters?.ContentPageTitle ?? "Command Coin Log";
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (BindingContext is CommandCoinTabbedPageViewModel viewModel)
        {
            viewModel.AppearingCommand.Execute(null);
        }
    }

    private void OnCurrentPageChanged(object? sender, EventArgs eventArgs)
    {
        if (BindingContext is CommandCoinTabbedPageViewModel viewModel)
        {
            // The view model gets the position of the shown tab among the page's children, with 0
            // for the first tab.
            viewModel.SelectedTabIndex = Children.IndexOf(CurrentPage);
        }
    }

    private void OnCoinSelectionChanged(object? sender, SelectionChangedEventArgs eventArgs)
    {
        if (sender is not CollectionView collectionView || collectionView.SelectedItem == null)
        {
            return;
        }

        // Clearing the selection lets the same coin be tapped again. It raises this handler once
        // more, and that call returns at the null check above.
        collectionView.SelectedItem = null;

        if (BindingContext is CommandCoinTabbedPageViewModel viewModel)
        {
            // The current and previous selections are passed to the view model's command inside a
            // DataGridSelectionChangedEventArgs.
            viewModel.SelectionChangedCommand.Execute(
                new DataGridSelectionChangedEventArgs(eventArgs.CurrentSelection, eventArgs.PreviousSelection));
        }
    }
}
