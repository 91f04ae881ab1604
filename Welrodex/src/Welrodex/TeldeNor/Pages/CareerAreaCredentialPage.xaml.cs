/*
 * Shows credentials for one career area category: it pulls its view model from the app's service
 * provider, sets the category, and binds it. Appearing runs the view model's appearing command,
 * and tapping a list item hands that item to its selection command.
 */
using Welrodex.Constants;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Models.Navigation;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.TeldeNor.Pages;

using Microsoft.Maui.Controls;

public partial class CareerAreaCredentialPage : BackgroundImageBase
{
	private readonly CareerAreaCredentialPageViewModel _viewModel;
	public CareerAreaCredentialPage(Welrodex.Models.Enums.TeldeNor.CareerAreaCategory category, NavigationParameter parameters = null)
	{
		_viewModel = App.ServiceProvider.GetRequiredService<CareerAreaCredentialPageViewModel>();
		_viewModel.Category = category;
		InitializeComponent();
		BindingContext = _viewModel;
		// A missing parameter object or a null title falls back to a title built from the
		// category.
		Title = parameters?.ContentPageTitle ?? $"In Demand By Career Area - {category}";
	}

	protected override void OnAppearing()
	{
		if (BindingContext is not CareerAreaCredentialPageViewModel viewModel)
		{
			return;
		}

		viewModel.AppearingCommand.Execute(null);
	}
	
	private void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
	{
		var collectionView = (CollectionView)sender;
		if (collectionView.SelectedItem is null)
		{
			return;
		}

		// Clearing the selection raises this handler again with nothing selected, which the null
		// check above ends; it also lets the same item be tapped again.
		collectionView.SelectedItem = null;
		
		if (BindingContext is not CareerAreaCredentialPageViewModel viewModel)
		{
			return;
		}

		// Only the first selected item is passed on.
		viewModel.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
	}
}
