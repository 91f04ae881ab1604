/*
 * Popup bound to a view model resolved from the app's service container; GetRequiredService throws
 * if it is unregistered, and tapping outside cannot close it.
 */
using CommunityToolkit.Maui.Views;
using Welrodex.ViewModels.LoadingPages;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.LoadingPages;

public partial class BusyIndicatorPage : Popup
{
	public BusyIndicatorPage()
	{
		InitializeComponent();
		BindingContext = App.ServiceProvider.GetRequiredService<BusyIndicatorPageViewModel>();
		CanBeDismissedByTappingOutsideOfPopup = false;
	}
}
