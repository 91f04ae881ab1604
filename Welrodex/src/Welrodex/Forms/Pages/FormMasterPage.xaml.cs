/*
 * Lists the drafts saved for one Form in the drawer of a FormMasterDetailPage and handles what the
 * user does with them. The list is reloaded whenever the page appears and whenever a
 * FormInstanceDetailsPage opened from here closes. Each reload replaces FormInstanceList with a
 * new collection. Selecting or adding a draft asks MasterDetailPage to show it. The info action
 * opens the details page, and export sends the draft after the same offline check and disclosure
 * warning that the details page uses.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using WELRODEX.Forms.Components;
using Command = Xamarin.Forms.Command;

namespace WELRODEX.Forms.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FormMasterPage : BackgroundImagePage
	{

		#region Private Properties

		private Form form {
			get;
			set;
		}

		/// <summary>
		/// FormMasterDetailPage sets this when it builds the page, and it must be set before the
		/// selection or add handlers run.
		/// </summary>
		public FormMasterDetailPage MasterDetailPage {
			get;
			set;
		}

		#endregion

		#region Bindable Properties

		public readonly BindableProperty
			FormInstanceListProperty = BindableProperty.Create (propertyName: "FormInstanceList",
				returnType: typeof(ObservableCollection<FormInstance>), declaringType: typeof(FormMasterPage),
				defaultValue: null, defaultBindingMode: BindingMode.OneWay);

		#endregion

		#region Constructors

		public FormMasterPage ()
		{
			InitializeComponent ();

			BindingContext = this;
		}

		public FormMasterPage (Form form) : this()
		{
			this.form = form;

			var addFormButton = new ToolbarItem () {
				Text = "Add Form",
				IconImageSource = WelrodexShared.RelativePathToFullPath (DynamicStyles.FormAddDraftIconImage, true),
				Order = ToolbarItemOrder.Primary,
				Command = new Command (OnAddFormButtonTap)
			};
			ToolbarItems.Add (addFormButton);
		}

		#endregion

		#region View Events

		protected override async void OnAppearing ()
		{
			base.OnAppearing ();

			await RefreshDraftList ();
		}

		#endregion

		#region Data

		public async Task RefreshDraftList ()
		{
			var formInstanceList = await form?.GetAllFormInstancesAsync ();
			// A new collection is assigned instead of editing the old one, so the binding sees the
			// property change and redraws the whole list.
			FormInstanceList = new ObservableCollection<FormInstance> (formInstanceList);
		}

		public ObservableCollection<FormInstance> FormInstanceList {
			get { return (ObservableCollection<FormInstance>)GetValue (FormInstanceListProperty); }
			set { 
				SetValue (FormInstanceListProperty, value); 
			}
		}

		#endregion

		#region Form Selection Events

		protected void OnFormInstanceSelected (object sender, SelectedItemChangedEventArgs e)
		{
			var list = (ListView)sender;
			var formInstance = (FormInstance)list.SelectedItem;
			if (formInstance == null)
				return;
			// Passing this page as master gives the opened FormPage a link back to the list.
			MasterDetailPage.PresentFormPageFormFormInstance (formInstance, this);
		}

		public async void OnInfo (object sender, EventArgs e)
		{
			// The sender is expected to be the FormInstance itself, not the control that raised
			// the event.
			FormInstance instance = sender as FormInstance ?? (FormInstance)((BindableObject)sender).BindingContext;
			var detailsPage = new FormInstanceDetailsPage (instance, this);
			await Navigation.PushAsync (detailsPage);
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
				FormInstance instance = sender as FormInstance ?? (FormInstance)((BindableObject)sender).BindingContext;
				IsLoading = true;
				var result = await instance.Export ();
				IsLoading = false;
				Device.BeginInvokeOnMainThread (async () => {
					await DisplayAlert ("Results", result, "OK");
				});
			}
		}

		protected void OnAddFormButtonTap (object sender)
		{
			// A new instance has no stored copy yet, so passing true makes the detail page call
			// Add once it is shown.
			FormInstance formInstance = new FormInstance (form);

			// Add Instance in background
			MasterDetailPage.PresentFormPageFormFormInstance (formInstance, true, this);
		}

		#endregion

	}
}
