/*
 * Shows a Moc's occupations: the page resolves its view model from the app's service provider,
 * hands it the Moc before binding, and forwards appearing and list taps to the view model's
 * commands.
 */
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.TeldeNor.Pages;

public partial class MocOccupationsPage : BackgroundImageBase
{
	private readonly MocOccupationsPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<MocOccupationsPageViewModel>();

	public MocOccupationsPage(global::Welrodex.Models.TeldeNor.Moc moc)
	{
		_viewModel.Moc = moc;
		InitializeComponent();

		BindingContext = _viewModel;
	}

	protected override void OnAppearing()
	{
		if (BindingContext is not MocOccupationsPageViewModel ctx)
			return;

		ctx.AppearingCommand.Execute(null);
	}

	private void SelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
	{
		var cv = (CollectionView)sender;

		if (cv.SelectedItem == null)
			return;

		// Clearing the selection raises this handler again with nothing selected, which the null
		// check above ends; it also lets the same item be tapped again, while eventArgs still
		// holds the tapped item.
		cv.SelectedItem = null;

		if (BindingContext is not MocOccupationsPageViewModel ctx)
			return;

		ctx.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);

	}
}
