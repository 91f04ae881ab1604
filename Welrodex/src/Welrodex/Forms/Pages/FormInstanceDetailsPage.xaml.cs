/*
 * Shows one saved draft, bound to its FormInstance, and lets the user rename, print, export or
 * delete it. Renaming hides a label and an edit button, shows an entry and a save button, then
 * writes the new name back and saves it with Update. Print and export both show the personal-data
 * disclosure warning and go ahead only if the user confirms. When a FormMasterPage is passed in,
 * leaving this page refreshes that page's draft list, so renames and deletions appear there.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.Settings;
using WELRODEX.Abstractions;
using WELRODEX.Forms.Components;

using PCLStorage;

using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class FormInstanceDetailsPage : BackgroundImagePage
    {

		#region Private Properties

		private FormInstance formInstance {
			get;
			set;
		}

		private FormMasterPage master {
			get;
			set;
		}

		#endregion

		#region Constructors

		public FormInstanceDetailsPage ()
		{
			InitializeComponent ();

			var drafTNameEditGestureRecognizer = new TapGestureRecognizer ();
			drafTNameEditGestureRecognizer.Tapped += OnDraftNameEditTap;
			EditDraftNameButton.GestureRecognizers.Add (drafTNameEditGestureRecognizer);

			var drafTNameSaveGestureRecognizer = new TapGestureRecognizer ();
			drafTNameSaveGestureRecognizer.Tapped += OnDraftNameSaveTap;
			SaveDraftNameButton.GestureRecognizers.Add (drafTNameSaveGestureRecognizer);
		}

		public FormInstanceDetailsPage (FormInstance formInstance, FormMasterPage master = null) : this ()
		{
			this.formInstance = formInstance;
			this.master = master;

			BindingContext = formInstance;			
		}

		#endregion

		#region View Events

		/// <summary>
		/// This runs on every exit, including the pop that follows a delete, so the side list is
		/// reloaded after any change made here.
		/// </summary>
		protected async override void OnDisappearing ()
		{
			if (master != null) {
				await master.RefreshDraftList ();
			}
		}

		#endregion

		#region Draft Name Events

		protected void OnDraftNameEditTap (object sender, EventArgs args)
		{
			EditDraftNameButton.IsVisible = false;
			DraftNameLabel.IsVisible = false;
			DraftNameEntry.IsVisible = true;
			SaveDraftNameButton.IsVisible = true;
			DraftNameEntry.Focus ();
		}

		protected async void OnDraftNameSaveTap (object sender, EventArgs args)
		{
			FormInstance formInstance = (FormInstance)BindingContext;
			formInstance.NameDisplayText = DraftNameEntry.Text;
			// The controls switch back only after Update has finished.
			await formInstance.Update ();

			EditDraftNameButton.IsVisible = true;
			DraftNameLabel.IsVisible = true;
			DraftNameEntry.IsVisible = false;
			SaveDraftNameButton.IsVisible = false;
		}

		#endregion

		#region Action Events

		public async void OnPrint (object sender, EventArgs e)
		{
			IFile filledPdfFile;
			try
			{
				// The PDF is built before the warning is shown, so if building fails the error is
				// shown and nothing is opened or shared.
				filledPdfFile = await formInstance.CreateFilledPdfTemplateFile();
			}
			catch(Exception ex)
			{
				await DisplayAlert("Error", ex.Message, "Continue");
				return;
			}

			var result = await DisplayAlert(ApplicationSettings.PIIDisclosureWarningTitle,
				ApplicationSettings.PIIDisclosureWarningMessage, "OK", "Cancel");
			
			if (result){
				// Android hands the file to another app by its path and MIME type, and iOS shows
				// it in a modal preview. On any other platform a confirmed print does nothing.
				if (WelrodexShared.IsAndroid){
					var nativeOps = Resolver.Resolve<INativeOperations>();
					nativeOps.OpenFileExternally (filledPdfFile.Path, "application/pdf");
				}
				else if (WelrodexShared.IsIOS){
					var pdfPage = new PDFPreviewPage (filledPdfFile.Path, formInstance.FormName, showButtons: true){ PresentedModally = true };
					await Navigation.PushModalAsync (new WelrodexNavigationPage(pdfPage));
				}
			}
		}
			
		public async void OnExport (object sender, EventArgs e)
		{
			if (!WelrodexShared.ValidInternetConectionExists ()) {
				await DisplayAlert ("Not Available", "Export not available offline. Please connect to the Internet and try again.", "OK");
				return;
			}

			if (await DisplayAlert (ApplicationSettings.PIIDisclosureWarningTitle,
				ApplicationSettings.PIIDisclosureWarningMessage, "OK", "Cancel")) 
			{
				IsLoading = true;
				var result = await formInstance.Export ();
				IsLoading = false;
				// The result alert is posted to the main thread after the loading indicator has
				// been cleared.
				Device.BeginInvokeOnMainThread (async () => {
					await DisplayAlert ("Results", result, "OK");
				});
			}
		}

		public async void OnDelete (object sender, EventArgs e)
		{
			if (await DisplayAlert ("Delete", "Are you sure you want to delete this draft?", "Yes", "Cancel")) {
				await formInstance.Delete ();
				// The pop happens only after Delete completes, so the OnDisappearing refresh no
				// longer finds the deleted draft.
				await Navigation.PopAsync ();
			}
		}

		#endregion

	}
}
