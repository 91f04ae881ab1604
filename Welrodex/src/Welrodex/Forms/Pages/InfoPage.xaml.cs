/*
 * Info menu: version opens AboutPage, disclaimer opens DisclaimerPage with its accept button
 * hidden, and rate hands off to the platform's rating mechanism when online.
 */
using System;

using Xamarin.Forms;

using WELRODEX.Constants;
using WELRODEX.Utilities;
using WELRODEX.Abstractions;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;
using XLabs.Ioc;
using WELRODEX.Settings;

namespace WELRODEX.Forms.Pages{
	public partial class InfoPage : BackgroundImagePage {
		
		public InfoPage(){
			InitializeComponent();
		}

		protected async void OnVersionClicked (object sender, EventArgs e) {
			await this.Navigation.PushAsync (new AboutPage ());
		}

		protected async void OnDisclaimerClicked (object sender, EventArgs e){
			await Navigation.PushAsync (new DisclaimerPage() {HideAcceptButton = true });
		}

		protected async void OnRateClicked (object sender, EventArgs e){
			// Rating needs a connection on every platform, so the check comes first.
			if (!WelrodexShared.ValidInternetConectionExists()) {
				await this.DisplayAlert("Offline", "Rate App not available offline.", "OK");
				return;
			}

			var noa = XLabs.Ioc.Resolver.Resolve<INativeOperations> ();

			// Android uses the native ratings screen. iOS needs an app store id and shows an alert
			// when it is null. Other platforms do nothing.
			if (WelrodexShared.IsAndroid){
				noa.LoadAppRatings ();
			}else if (WelrodexShared.IsIOS) {
				var appStoreUrlHash = noa.GetAppStoreId ();
				if (appStoreUrlHash == null) {
					await this.DisplayAlert ("Not Available", "Rate this app not currently available. Try again when the app is released.", "OK");
					return;
				}
				noa.GetAppStoreUrl (appStoreUrlHash);
			}

		}

	}
}
