/*
 * Blank page whose loading indicator is on from construction until DismissLoading is called or the
 * page disappears; both turn it off with force set.
 */
using WELRODEX.Settings;
using WELRODEX.Utilities;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class EmptyLoadingPage : LoadingEnabledPage
    {
        public EmptyLoadingPage()
        {
            InitializeComponent();

            this.IsLoading = true;
        }

        protected override async void OnDisappearing()
        {
            // Because the method is async void, base.OnDisappearing runs only after the indicator
            // has been turned off.
            await this.SetIsLoadingAsync(false, force:true);

            base.OnDisappearing();
        }

        public async Task DismissLoading()
        {
            await SetIsLoadingAsync(false, force: true);
        }
    }
}
