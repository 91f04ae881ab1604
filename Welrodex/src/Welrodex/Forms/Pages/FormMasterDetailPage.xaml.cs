/*
 * Hosts a form in a drawer layout. The drawer holds a FormMasterPage that lists drafts, and the
 * detail area holds a FormPage for editing one FormInstance. The page starts on a new, unsaved
 * instance. Selecting or adding a draft goes through PresentFormPageFormFormInstance, whose
 * shorter overloads pass false and null for the missing arguments. The swap is handed to the
 * current page's DoWithIsDirtyWarning before a new FormPage replaces the detail.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Components;
using WELRODEX.Dynamic;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormMasterDetailPage : MasterDetailPage
	{

		#region Private Properties

		private FormPage CurrentFormPage {
			get;
			set;
		}

		#endregion

		#region Constructors

		public FormMasterDetailPage (Form form, string formTitle)
		{
			InitializeComponent ();

			BindingContext = this;

			FormMasterPage formMasterPage = new FormMasterPage (form){ MasterDetailPage = this };
			CurrentFormPage = new FormPage (new FormInstance (form)) {
				Master = formMasterPage
			};
			Detail = new WelrodexFormNavigationPage (CurrentFormPage);
			Master = new WelrodexFormNavigationPage (formMasterPage){ Title = "Drafts" };

		}

		#endregion

		#region Page Switching Methods

		public void PresentFormPageFormFormInstance (FormInstance formInstance)
		{
			PresentFormPageFormFormInstance (formInstance, false);
		}

		public void PresentFormPageFormFormInstance (FormInstance formInstance, FormMasterPage master)
		{
			PresentFormPageFormFormInstance (formInstance, false, master);
		}

		public void PresentFormPageFormFormInstance (FormInstance formInstance, bool addUpdateInstanceAfterDisplay)
		{
			PresentFormPageFormFormInstance (formInstance, addUpdateInstanceAfterDisplay, null);
		}

		public void PresentFormPageFormFormInstance (FormInstance formInstance, bool addUpdateInstanceAfterDisplay, FormMasterPage master)
		{
			if (CurrentFormPage != null) {
				// Choosing the draft that is already being edited only closes the drawer, which
				// keeps the open page and its edits.
				if (CurrentFormPage.EditingFormInstance.FormInstanceId.Equals (formInstance.FormInstanceId)) {
					IsPresented = false;
					return;
				}
			}

			CurrentFormPage.DoWithIsDirtyWarning(async () => {
				CurrentFormPage = new FormPage (formInstance) {
					Master = master
				};

				PresentNavigationDetailPage(CurrentFormPage);

				// For a new draft, Add runs after the page is shown, so the editor appears without
				// waiting for storage.
				if (addUpdateInstanceAfterDisplay){
					await formInstance.Add();
				}
			});
		}

		public void PresentNavigationDetailPage(Page page)
		{
			PresentDetailPage(new WelrodexNavigationPage (page));
		}

		public void PresentDetailPage (Page page)
		{
			if (page == null)
				return;
			
			Detail = page;
			// Closing the drawer after every swap brings the new detail page into view.
			IsPresented = false;
		}

		#endregion

	}
}
