/*
 * Edits a form instance inside a web view shown as a modal page. The constructor hands the
 * instance to the web view and builds the toolbar. The first OnAppearing resolves the target form,
 * reads its HTML layout file and loads it with the layout's folder as base URL. The first
 * Navigated event then fills in the saved values. The five toolbar commands can run only while
 * IsLoading is false, and OnLoadingChange re-queries them. Export and print save first; if the
 * instance had an empty Guid id before that save, the saved copy is deleted afterwards and the id
 * is reset to empty.
 */
using System;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews.Constants;
using WELRODEX.Constants;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Xamarin.Forms.Command;

namespace WELRODEX.Forms.Pages
{
	public partial class FormPage : GenericInterfacePage
	{

		/// <summary>
		/// Makes OnAppearing load the layout only on the first appearance; it is set even when no
		/// form is found or the layout file is missing.
		/// </summary>
		private bool initiated = false;
	    /// <summary>
	    /// Makes WebViewOnNavigated call LoadFormValues only after the first navigation, so later
	    /// navigations do not load the values again.
	    /// </summary>
	    private bool formInitiated;

        public FormInstance EditingFormInstance { get; private set; }

	    public FormMasterPage Master { get; set; }

	    protected Command ResetCommand;
        protected Command ExportCommand;
        protected Command PrintCommand;
        protected Command SaveCommand;
        protected Command CloseCommand;

        public FormPage(FormInstance formInstance = null)
        {
            InitializeComponent();

            // The page and its web view share one instance, which may be null; then LoadForm
            // returns at once and the toolbar gets only the Close item.
            FormWebView.EditingFormInstance = EditingFormInstance = formInstance;
            FormWebView.CallerPage = this;

            // This must come after EditingFormInstance is set, because SetUpNavBar reads the
            // instance's target form to pick its toolbar items.
            SetUpNavBar();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!initiated)
            {
                // With no instance, targetForm is null and LoadForm returns without setting a
                // source.
                var targetForm = EditingFormInstance != null ? await EditingFormInstance.GetTargetFormAsync() : null;
                await LoadForm(targetForm);
                initiated = true;
            }
        }

        protected override InterfaceWebView WebView => MainWebView;

        protected FormEditWebView FormWebView => MainWebView;

        private async Task LoadForm(Form form)
        {
            if (form == null) return;

            string formLayoutFilePath = form.FormTemplateSource.RelativePathToFullPath(false);

            // Determine the relative directory and the file name
            IFile formFile = await FileSystem.Current.GetFileFromPathAsync(formLayoutFilePath);
            // A missing layout file shows an alert and closes the modal page, leaving the web view
            // empty.
            if (formFile == null)
            {
                await this.DisplayAlert("Error", "layout does not exist for form: " + form.FormName, "OK");
                await Navigation.PopModalAsync();
                return;
            }
            // Cuts the file name off the path, so "/forms/a/layout.html" with name "layout.html"
            // gives "/forms/a/", and relative references in the HTML resolve against that folder.
            string formLayoutLocation = formLayoutFilePath.Substring(0, formLayoutFilePath.LastIndexOf(formFile.Name));

            if (WelrodexShared.IsAndroid)
            {
                formLayoutFilePath = "file://" + formLayoutFilePath;
                formLayoutLocation = "file://" + formLayoutLocation;
            }

            // Load the file and set the source references for the WebView
            string formDefinition = await formFile.ReadAllTextAsync();
            formDefinition = FormWebView.AddRequiredResourcesReferences(formDefinition);
            MainWebView.Source = new HtmlWebViewSource()
            {
                Html = formDefinition,
                BaseUrl = formLayoutLocation
            };
        }

        /// <summary>
        /// Handles every navigation of the web view, but the flag limits value loading to the first
        /// one.
        /// </summary>
        private async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (!formInitiated)
            {
                await FormWebView.LoadFormValues();
                formInitiated = true;
            }
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            // Each command's CanExecute is !IsLoading, so all toolbar items are disabled while a
            // loading popup is up and are re-evaluated in OnLoadingChange.
            ResetCommand = new Command(OnResetButtonTap, _ => !IsLoading);
            ExportCommand = new Command(OnExportButtonTap, _ => !IsLoading);
            PrintCommand = new Command(OnPrintButtonTap, _ => !IsLoading);
            SaveCommand = new Command(OnSaveButtonTap, _ => !IsLoading);
            CloseCommand = new Command(OnCloseTap, _ => !IsLoading);

            var resetToolbarItem = new ToolbarItem()
            {
                Text = "Reset",
                IconImageSource = DynamicStyles.FormEditResetIconImage.RelativePathToFullPath(true),
                Order = ToolbarItemOrder.Secondary,
                Command = ResetCommand
            };

            var exportToolbarItem = new ToolbarItem()
            {
                Text = "Export",
                IconImageSource = DynamicStyles.FormEditExportIconImage.RelativePathToFullPath(true),
                Order = ToolbarItemOrder.Secondary,
                Command = ExportCommand
            };

            var printToolbarItem = new ToolbarItem()
            {
                Text = "Print",
                IconImageSource = DynamicStyles.FormEditPrintIconImage.RelativePathToFullPath(true),
                Order = ToolbarItemOrder.Secondary,
                Command = PrintCommand
            };

            var saveToolbarItem = new ToolbarItem()
            {
                Text = "Save",
                IconImageSource = DynamicStyles.FormEditSaveIconImage.RelativePathToFullPath(true),
                Order = ToolbarItemOrder.Secondary,
                Command = SaveCommand
            };

            var exitToolbarItem = new ToolbarItem()
            {
                Text = "Close",
                IconImageSource = DynamicStyles.FormEditExitIconImage.RelativePathToFullPath(true),
                Order = ToolbarItemOrder.Secondary,
                Command = CloseCommand
            };

            // Items are added in the order Reset, Export, Print, Save, Close. Export needs
            // FormAllowExport, and Print needs a non-empty PDF template source. Without an
            // instance, only Close is added.
            if (EditingFormInstance != null)
            {
                ToolbarItems.Add(resetToolbarItem);

                if (EditingFormInstance.GetTargetForm().FormAllowExport)
                {
                    ToolbarItems.Add(exportToolbarItem);
                }

                if (!string.IsNullOrEmpty(EditingFormInstance.GetTargetForm().FormPdfTemplateSource))
                {
                    ToolbarItems.Add(printToolbarItem);
                }

                ToolbarItems.Add(saveToolbarItem);
            }

            ToolbarItems.Add(exitToolbarItem);
        }

        protected async void OnResetButtonTap(object sender)
        {
            // Only a "Yes" answer runs the page's resetForm script; nothing is saved.
            var result = await DisplayAlert("Reset", "Are you sure you want to reset the form?", "Yes", "No");
            if (result)
            {
                await MainWebView.EvaluateJavaScriptAsync(JsFunctions.resetForm());
            }
        }

        protected void OnSaveButtonTap(object sender)
        {
            // SaveForm takes the follow-up as a callback; the master's draft list is refreshed
            // only when a master is set, before the confirmation alert.
            FormWebView.SaveForm(async () =>
            {
                if (Master != null)
                {
                    await Master.RefreshDraftList();
                }

                await DisplayAlert("Form Saved", "The form has been successfully saved.", "OK");
            });
        }

        protected async void OnExportButtonTap(object sender)
        {
            // Export is refused before any save when there is no connection.
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                await DisplayAlert("Not Available", "Export not available offline. Please connect to the Internet and try again.", "OK");
                return;
            }

            // Read before SaveForm runs, so it shows whether the instance had an id before this
            // save.
            bool temporaryDraft = EditingFormInstance.FormInstanceId.Equals(Guid.Empty);
            FormWebView.SaveForm(async () =>
            {
                // Cancelling the disclosure warning skips the export but still runs the
                // temporary-draft cleanup below.
                if (await DisplayAlert(ApplicationSettings.PIIDisclosureWarningTitle, ApplicationSettings.PIIDisclosureWarningMessage, "OK", "Cancel"))
                {
                    // Raising IsLoading disables every command and shows the loading popup while
                    // Export runs.
                    IsLoading = true;

                    var response = await EditingFormInstance.Export();

                    IsLoading = false;

                    await DisplayAlert("Results", response, "OK");


                }
                // The draft saved only for this export is deleted, and the id is reset to
                // Guid.Empty so the next export or print treats it as temporary again.
                if (temporaryDraft)
                {
                    await EditingFormInstance.Delete();
                    EditingFormInstance.FormInstanceId = Guid.Empty;
                }
            });
        }

        protected void OnPrintButtonTap(object sender)
        {
            // Defined here but run only inside SaveForm's callback, after the form is saved.
            Func<Task> printAction = async () =>
            {
                if (!await DisplayAlert(ApplicationSettings.PIIDisclosureWarningTitle, ApplicationSettings.PIIDisclosureWarningMessage, "OK", "Cancel")) return;

                IFile filledPdfFile;
                try
                {
                    // A failure while building the filled PDF is shown to the user and the print
                    // is dropped. printAction still returns normally, so the temporary-draft
                    // cleanup still runs.
                    filledPdfFile = await EditingFormInstance.CreateFilledPdfTemplateFile();
                }
                catch (Exception e)
                {
                    await this.DisplayAlert("Error", e.Message, "Continue");
                    return;
                }

                await WebView.DoPdfDisplay(filledPdfFile.Path, EditingFormInstance.GetTargetForm().FormName, true);
            };

            bool temporaryDraft = EditingFormInstance.FormInstanceId.Equals(Guid.Empty);
            FormWebView.SaveForm(async () =>
            {
                await printAction();

                if (temporaryDraft)
                {
                    await EditingFormInstance.Delete();
                    EditingFormInstance.FormInstanceId = Guid.Empty;
                }
            });
        }

        protected void OnCloseTap(object sender)
        {
            // The keyboard is hidden before the unsaved-changes prompt or the closing of the page.
            DependencyService.Get<INativeOperations>().HideKeyboard();

            // The first callback saves and closes only after the save callback runs; the other two
            // close without saving.
            FormWebView.DoWithIsDirtyWarning(
                async () =>
                {
                    FormWebView.SaveForm(async () =>
                    {
                        await Navigation.PopModalAsync();
                    });
                },
                async () =>
                {
                    await Navigation.PopModalAsync();
                },
                async () =>
                {
                    await Navigation.PopModalAsync();
                },
                "There are unsaved changes in the form, would you like to save before exiting?");
        }

        /// <summary>
        /// Exposes the web view's unsaved-changes check to callers that only hold the page.
        /// </summary>
        public void DoWithIsDirtyWarning(Func<Task> action)
        {
            FormWebView.DoWithIsDirtyWarning(action);
        }

        public void DoWithIsDirtyWarning(Func<Task> yesAction, Func<Task> noAction, Func<Task> cleanAction, string isDirtyMessage)
        {
            FormWebView.DoWithIsDirtyWarning(yesAction, noAction, cleanAction, isDirtyMessage);
        }

        /// <summary>
        /// Re-queries every command's CanExecute so the toolbar follows the new IsLoading value.
        /// </summary>
        protected override void
        OnLoadingChange()
        {
            base.OnLoadingChange();

            ResetCommand.ChangeCanExecute();
            ExportCommand.ChangeCanExecute();
            PrintCommand.ChangeCanExecute();
            SaveCommand.ChangeCanExecute();
            CloseCommand.ChangeCanExecute();
        }
    }
}
