/*
 * Shows an RSS feed page whose constructor resolves the view model from the app's service
 * provider, binds it, and hands it the feed link, title and image flag; lifecycle events and item
 * taps are then forwarded to the view model's commands.
 */
using Welrodex.Models.Navigation;
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace Welrodex.Pages;

public sealed partial class RssFeedPage : ContentPage
{
	private readonly RssFeedPageViewModel _viewModel;
	
	public RssFeedPage(string rssFeedSource, RssFeedNavigationParameter parameters = default)
	{
		_viewModel = App.ServiceProvider.GetRequiredService<RssFeedPageViewModel>();

		InitializeComponent();

		On<iOS>().SetUseSafeArea(true);

		BindingContext = _viewModel;

		// Title falls back from the parameter's title, to the view model's title, to "RSS Feed".
		Title = parameters?.ContentPageTitle ?? _viewModel.ContentPageTitle ?? "RSS Feed";

		_viewModel.FeedLink = rssFeedSource;
		// Images show only when parameters were passed and their flag is set.
		_viewModel.ShowFeedImages = parameters is not null && parameters.ShowFeedImages;
	}

	protected override void OnAppearing()
	{
		if (BindingContext is not RssFeedPageViewModel viewModel)
		{
			return;
		}
		
		viewModel.AppearingCommand.Execute(default);
	}

	protected override void OnDisappearing()
	{
		if (BindingContext is not RssFeedPageViewModel viewModel)
		{
			return;
		}
		
		viewModel.DisappearingCommand.Execute(default);
	}

	private void CollectionView_OnSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
	{
		var collectionView = (CollectionView)sender;

		if (collectionView.SelectedItem is null)
		{
			return;
		}
		
		// Clearing the selection lets the same item be tapped again; the resulting
		// SelectionChanged with a null item returns at the check above.
		collectionView.SelectedItem = null;
		
		if (BindingContext is not RssFeedPageViewModel viewModel)
		{
			return;
		}
		
		viewModel.ItemTappedCommand.Execute(eventArgs.CurrentSelection[0]);
	}
}
