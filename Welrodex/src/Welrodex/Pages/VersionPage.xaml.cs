/*
 * Page whose view model comes from the app's service container; it takes its title from an
 * optional navigation parameter and runs the view model's appearing command whenever shown.
 */
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels;

namespace Welrodex.Pages;

public sealed partial class VersionPage : BackgroundImageBase
{
	public VersionPage( NavigationParameter? parameters = null )
	{
		InitializeComponent();

		BindingContext = App.ServiceProvider.GetRequiredService<VersionPageViewModel>();
		// Falls back to "Version" when no parameter or title is given.
		Title = parameters?.ContentPageTitle ?? "Version";
	}

	protected override void OnAppearing()
	{
		// Skips the command if the binding context has been replaced by another type.
		if( BindingContext is VersionPageViewModel vm )
		{
			vm.AppearingCommand.Execute( null );
		}
	}
}
