/*
 * Loading popup that ignores taps on the background. Both dismiss methods pop the top popup only
 * when the popup stack is not empty, and any exception is swallowed.
 */
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using System.Linq;

namespace WELRODEX.Forms.Pages
{
    public partial class LoadingPopUpPage : PopupPage
    {
		public LoadingPopUpPage()
		{
            InitializeComponent();

            // Prevent the popup closing when the background is be tapped
            CloseWhenBackgroundIsClicked = false;
		}

		public async Task DismissAsync(bool animate = true)
		{
			try
			{
				if (PopupNavigation.Instance.PopupStack.Any())
				{
					// Pops the top popup on the stack, which is not checked to be this page.
					await Navigation.PopPopupAsync(animate);
				}
			}
			catch(System.Exception)
			{
			}
		}
        public void Dismiss()
		{
			try
			{
				if (PopupNavigation.Instance.PopupStack.Any())
				{
					// Not awaited, so Dismiss returns before the pop has finished.
					Navigation.PopPopupAsync( true);
				}
			}
			catch(System.Exception)
			{
			}

		}
    }
}
