/*
 * Page that starts in the loading state and clears it through DismissLoading or when the page
 * disappears.
 */
using Welrodex.Pages.Templates;

namespace Welrodex.Pages.LoadingPages;

public sealed partial class EmptyLoadingPage : ContentPageBase
{
	public EmptyLoadingPage()
	{
		InitializeComponent();
		IsLoading = true;
	}

	protected override void OnDisappearing()
	{
		// Not awaited, so base.OnDisappearing can run before the loading state clears.
		MainThread.InvokeOnMainThreadAsync(async () =>
		{
			await SetIsLoadingAsync(false, true);
		});
		base.OnDisappearing();
	}

	public async Task DismissLoading()
	{
		await SetIsLoadingAsync(false, true);
	}
}
