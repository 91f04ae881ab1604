/*
 * Shows a Moc in a MAUI page whose view model, resolved from the app's service provider, receives
 * the page's appearing event and its web view's navigating events as commands.
 */
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.Utilities;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Constants;
using CommunityToolkit.Mvvm.Input;

namespace Welrodex.TeldeNor.Pages;

public partial class MocGeneralPage : BackgroundImageBase
{
	private readonly MocGeneralPageViewModel _viewModel;

	public MocGeneralPage
		(
			Moc moc,
			NavigationParameter parameters = null
		)
	{
		_viewModel = App.ServiceProvider.GetRequiredService<MocGeneralPageViewModel>();

		_viewModel.Moc = moc;

		InitializeComponent();

		BindingContext = _viewModel;

		// A title passed in the navigation parameter wins, then the Moc's own title, and "MOC"
		// only when both are null.
		Title = parameters?.ContentPageTitle ?? moc.Title ?? "MOC";
	}

	protected override void OnAppearing()
	{
		if (BindingContext is not MocGeneralPageViewModel viewModel)
			return;
		
		viewModel.AppearingCommand.Execute(null);
	}

	private void ContentWebView_OnNavigating(object sender, WebNavigatingEventArgs eventArgs)
	{
		// If BindingContext no longer holds this view model type, navigation events go unhandled.
		if (BindingContext is not MocGeneralPageViewModel viewModel)
			return;

		viewModel.NavigatingCommand.Execute(eventArgs);
	}
}
