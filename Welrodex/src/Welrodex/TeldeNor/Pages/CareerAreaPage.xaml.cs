/*
 * Shows a career-area page for one category, using a view model taken from the app's service
 * container. Each time the page appears, and each time a list item is tapped, the page hands off
 * to the view model's commands.
 */
using Welrodex.TeldeNor.ViewModels;
namespace Welrodex.TeldeNor.Pages;

using Welrodex.Constants;
using Welrodex.Models;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using System.Text.Json;
using Welrodex.Pages.Templates;
using CommunityToolkit.Maui.Core;
using Welrodex.TeldeNor.Models;

public partial class CareerAreaPage : BackgroundImageBase
{
    private readonly CareerAreaPageViewModel _viewModel;

    public CareerAreaPage(CareerAreaCategory category, NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<CareerAreaPageViewModel>();
        _viewModel.Category = category;
        InitializeComponent();

        BindingContext = _viewModel;

        // When the caller gives no title, the category is put into the default title. For example,
        // a category Foo gives "Navy Career Area - Foo".
        Title = parameters?.ContentPageTitle ?? $"Navy Career Area - {category}";
    }

    protected override void OnAppearing()
    {
        if (BindingContext is CareerAreaPageViewModel viewModel)
        {
            viewModel.AppearingCommand.Execute(null);
        }
    }

    void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        var collectionView = (CollectionView)sender;
        if (collectionView.SelectedItem is null)
        {
            return;
        }

        // Clearing the selection lets the same item be tapped again. This assignment raises
        // SelectionChanged a second time, and the null check above returns early from that call.
        collectionView.SelectedItem = null;

        if (BindingContext is CareerAreaPageViewModel viewModel)
        {
            // The item comes from this event's CurrentSelection, because SelectedItem has already
            // been cleared.
            viewModel.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
        }
    }
}
