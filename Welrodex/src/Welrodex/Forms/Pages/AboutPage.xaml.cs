using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using WELRODEX.Data.Lib;
using XLabs.Ioc;
using WELRODEX.Installation;
using WELRODEX.Data.Models;
using WELRODEX.Abstractions;
using WELRODEX.Settings;
using WELRODEX.Constants;
using WELRODEX.Utilities;
using System.Threading;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
	/// <summary>
	/// All about page.
	/// </summary>
	public partial class AboutPage : BackgroundImagePage
	{
		/// <summary>
		/// The page is its own binding context, so XAML binds straight to these properties.
		/// </summary>
		public static readonly BindableProperty VersionLabelTextProperty = BindableProperty.Create (
			propertyName: "VersionLabelText",
			returnType: typeof(string),
			declaringType: typeof(AboutPage),
			defaultValue: "0.0.0",
			defaultBindingMode: BindingMode.OneWay
		);

		public static readonly BindableProperty ContentVersionLabelTextProperty = BindableProperty.Create (
			propertyName: "ContentVersionLabelText",
			returnType: typeof(string),
			declaringType: typeof(AboutPage),
			defaultValue: "0.0.0",
			defaultBindingMode: BindingMode.OneWay
		);

		public static readonly BindableProperty ApplicationCopyrightProperty = BindableProperty.Create (
			propertyName: "ApplicationCopyrightYear",
			returnType: typeof(string),
			declaringType: typeof(AboutPage),
			defaultValue: ApplicationSettings.CopyrightYear,
			defaultBindingMode: BindingMode.OneWay
		);

		public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create (
			propertyName: "IconImageSource",
			returnType: typeof(FileImageSource),
			declaringType: typeof(BackgroundImagePage),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay
		);

		public static readonly BindableProperty UpdateSectionVisibleProperty = BindableProperty.Create (
			propertyName: "UpdateSectionVisible",
			returnType: typeof(bool),
			declaringType: typeof(BackgroundImagePage),
			defaultValue: false,
			defaultBindingMode: BindingMode.OneWay
		);

		public AboutPage ()
		{
			InitializeComponent ();
			ClearValue (Xamarin.Forms.Internals.NameScope.NameScopeProperty); // as GenericInterfacePage: LearningCourseAboutPage's XAML names its own ContentVersionLabelArea
			// assign the binding context for the page to itself to allow for binding of the element
			this.BindingContext = this;


			this.VersionLabelText = "App Version: " + DependencyService.Get<INativeOperations>().AppVersion;

			// The content version row is shown only when MCM is on and the label is non-empty;
			// otherwise the whole area is hidden instead of showing a blank version.
			if (ApplicationSettings.UseMCM && !string.IsNullOrEmpty(((RemoteAppInstaller)App.installer).CurrentConfiguration.CurrentlyInstalledVersionLabel)) {
				this.ContentVersionLabelText = "Content Version: " + ((RemoteAppInstaller)App.installer).CurrentConfiguration.CurrentlyInstalledVersionLabel;
			} else {
				this.ContentVersionLabelArea.IsVisible = false;
			}

			this.IconImageSource = new FileImageSource { 
				File = ApplicationSettings.AppVersionIconPath 
			};

			// The first evaluation uses the configuration already held, before any metadata fetch.
			this.UpdateUpdateSectionVisibility ();
		}

		protected override async void OnAppearing() {
			base.OnAppearing ();
			// When offline, no fetch happens and the section keeps the state computed in the
			// constructor.
			if (!WelrodexShared.ValidInternetConectionExists()) {
				return;
			}
			// A failed fetch is ignored, and the section keeps its previous visibility.
			try {
				await this.getEMCMSMetaAndShowHideUpdateButton ();
			} catch (Exception e) {
			}
		}

		private async Task getEMCMSMetaAndShowHideUpdateButton() {
			await AppConfigurationLib.UpdateAvailableConfigurationInformation ();
			this.UpdateUpdateSectionVisibility ();
		}

		private void UpdateUpdateSectionVisibility() {
			// All three conditions must hold, so losing the connection hides the section at the
			// next evaluation.
			this.UpdateSectionVisible = ApplicationSettings.UseMCM && WelrodexShared.ValidInternetConectionExists() && ((RemoteAppInstaller)App.installer).CurrentConfiguration.ServerUpdateAvailable;
		}

		/// <summary>
		/// On update tapped.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		protected async void OnUpdateTapped(object sender, EventArgs args) {
			if (!WelrodexShared.ValidInternetConectionExists()) {
				await this.DisplayAlert ("Not Available", "Update not available offline. Please connect to the Internet and try again.", "OK");
				return;
			}
				
			string message = WELRODEX.Settings.ApplicationSettings.MCMConfigurationUpdateMessage;
			// Confirmation is asked only when a message is configured; with an empty message the
			// update starts straight away, and answering "Cancel" aborts.
			bool cancel = !String.IsNullOrEmpty(message);
			if (cancel) {
				cancel = !await this.DisplayAlert ("Update", message, "Yes", "Cancel");
			}
			if (cancel) {
				return;
			}

			try{
				await this.SetIsLoadingWithProgressAsync(true, true);

				// Maps 0–100 onto 0–1: for example, 30 gives 0.3 and "Downloading", while 50 gives
				// 0.5 and "Installing".
				Action<int> updateProgress = (intValue) => {
					double updateVal = Convert.ToDouble(intValue);
					UpdateLoadingProgress(updateVal / 100);
					String progresssLabel = intValue < 50 ? "Downloading" : "Installing";
					UpdateLoadingMessage (progresssLabel);
				};
				AppConfiguration currentUpdateConfig = ((RemoteAppInstaller)App.installer).CurrentConfiguration;
				// The progress popup's token is passed so the download can be cancelled from that
				// popup; DownloadCancelledException is swallowed below with no alert.
				await currentUpdateConfig.DownloadAndInstall(
					updateProgress,
					this.LoadingProgressPopUpPage.CancellationTokenSource.Token,
					false
				);

				// Boots the new configuration before the old progress data is cleared and the main
				// page is rebuilt.
				await WELRODEX.Data.DataAccessAsync.ResetInstance(); // its database file was replaced: drop the open connection
				await currentUpdateConfig.Boot();

				this.UpdateSectionVisible = false;
				await WELRODEX.Data.Lib.ViewedContentLib.ClearAllAsync();
				await QuestionnaireScoreLib.ClearAllAsync ();
				await QuestionnaireAttemptStateLib.ClearAllAsync ();
				CourseCompletionInfo.CurrentCourseInfo.Reset ();
				await this.DisplayAlert ("Success", "Update Successful!", "OK");

				// Rebuilds the main interface so it shows the newly installed content.
				if (ApplicationSettings.UseXamarinFormsInterface) {
					var mip = await App.GetMainInterfacePage ();
					App.LoadCompletePage (mip, true);
				} else {
					App.LoadPage (new MainInterfacePage ());
				}

			} catch (DownloadCancelledException ex) {
				//swallow, no action needed, display no alert
			} catch (Exception ex) {
				await this.SetIsLoadingAsync (false, true);
				var exceptionMessage = $"There was an error during the update";
				// Debug builds append the exception message; other builds ask the user to retry.
				// Metadata is fetched again afterwards so the update section matches the server.
				if (WelrodexShared.IsDebug) {
					exceptionMessage = $"{exceptionMessage}: {ex.Message}";
				} else {
					exceptionMessage = $"{exceptionMessage}. Please try again.";
				}
				await this.DisplayAlert ("Error", exceptionMessage, "OK");
				try {
					await getEMCMSMetaAndShowHideUpdateButton ();
				} catch (Exception) {
				}
			} finally {
				// Runs for every outcome, including cancellation, so neither loading popup is left
				// open.
				await this.SetIsLoadingAsync (false, true);
				await this.SetIsLoadingWithProgressAsync(false, true);
			}

		}
			
		public string VersionLabelText {
			get { return (string)GetValue(VersionLabelTextProperty); }
			set { SetValue(VersionLabelTextProperty, value); }
		}

		public string ContentVersionLabelText {
			get { return (string)GetValue(ContentVersionLabelTextProperty); }
			set { SetValue(ContentVersionLabelTextProperty, value); }
		}

		public string ApplicationCopyrightYear {
			get {
				string year = (string)GetValue(ApplicationCopyrightProperty);
				return "© " + year + " Example Organization. All rights reserved.";
			}
			set { SetValue(ApplicationCopyrightProperty, value); }
		}

		public FileImageSource IconImageSource {
			get { return (FileImageSource)GetValue(IconImageSourceProperty); }
			set { SetValue(IconImageSourceProperty, value); }
		}

		public bool UpdateSectionVisible {
			get { return (bool)GetValue(UpdateSectionVisibleProperty); }
			set { SetValue(UpdateSectionVisibleProperty, value); }
		}
	}
}
