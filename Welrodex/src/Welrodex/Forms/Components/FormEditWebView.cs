/*
 * Hosts a digital form in a web view and drives it through JavaScript calls. The form HTML gets
 * scripts and a stylesheet from the install location injected into its head, and LoadFormValues
 * pushes stored values into the page. Saving and the unsaved-changes check are both two-step round
 * trips. SaveForm and DoWithIsDirtyWarning only store callbacks in fields and ask the page to
 * validate or to report whether it is dirty. SaveFormValues, DisplayFormErrorMessage and
 * ExecuteIsDirtyActionResults later use or clear those fields, so each must follow its request. A
 * successful save writes the FormInstance and its values to the database, resets the page's base
 * values, then runs the stored callback once.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Xamarin.Forms;
using Constants = WELRODEX.WebViews.Constants;

namespace WELRODEX.Forms.Components
{
    public class FormEditWebView : InterfaceWebView
    {
        //This is the placeholder action that will execute after the form has been successfully saved
        public Func<Task> afterSaveAction;

        public FormInstance EditingFormInstance { get; set; }

        public ContentPage CallerPage { get; set; }

        /// <summary>
        /// Pending callbacks and prompt text stored by DoWithIsDirtyWarning and cleared by
        /// ExecuteIsDirtyActionResults; a new request overwrites any that are still waiting.
        /// </summary>
        private Func<Task> awaitingIsDirtyYesAction;
        private Func<Task> awaitingIsDirtyNoAction;
        private Func<Task> awaitingIsDirtyCleanAction;
        private string awaitingIsDirtyMessage;

        public override IHtmlWebViewClientHandler ClientHandler
        {
            get
            {
                // Created on first access and reused afterwards, so the handler keeps the install
                // location that was read at that moment.
                return _clientHandler ??
                       (_clientHandler =
                           new FormEditWebViewClientHandler(this, App.installer.InstallLocation));
            }
        }

        /// <summary>
        /// Inserts the tag right after the first exact, case-sensitive "&lt;head&gt;". A page whose
        /// head tag is written differently (for example "&lt;HEAD&gt;" or "&lt;head
        /// lang='en'&gt;"), or that has no head tag, comes back unchanged.
        /// </summary>
        protected static string InsertScriptTagOnHtmlPage(string strPage, string strScriptPath)
        {
            string strToSearchFor = "<head>";

            //Android requires the filepath to be separated from header matearial
            if (WelrodexShared.IsAndroid)
            {
                strScriptPath = "file://" + strScriptPath;
            }

            string htmlScriptTag = "<script type='text/javascript' src='" + strScriptPath + "' ></script>";

            if (strPage.IndexOf(strToSearchFor, StringComparison.Ordinal) >= 0)
            {
                int insertIndex = strPage.IndexOf(strToSearchFor, StringComparison.Ordinal) + strToSearchFor.Length;
                strPage = strPage.Insert(insertIndex, htmlScriptTag);
            }

            return strPage;
        }

        /// <summary>
        /// Uses the same Android prefix and the same insertion rule as InsertScriptTagOnHtmlPage,
        /// but writes a stylesheet link tag instead.
        /// </summary>
        protected static string InsertStyleSheetTagOnHtmlPage(string strPage, string strLinkPath)
        {
            string strToSearchFor = "<head>";

            //Android requires the filepath to be separated from header matearial
            if (WelrodexShared.IsAndroid)
            {
                strLinkPath = "file://" + strLinkPath;
            }

            string htmlStyleSheetTag = "<link rel='Stylesheet' type='text/css' href='" + strLinkPath + "' ></link>";

            if (strPage.IndexOf(strToSearchFor, StringComparison.Ordinal) >= 0)
            {
                int insertIndex = strPage.IndexOf(strToSearchFor, StringComparison.Ordinal) + strToSearchFor.Length;
                strPage = strPage.Insert(insertIndex, htmlStyleSheetTag);
            }

            return strPage;
        }

        public string AddRequiredResourcesReferences(string htmlContent)
        {
            string jqueryPath = Path.Combine(App.installer.InstallLocation, "jquery", App.jQueryVersion + ".js");
            string fastClickPath = Path.Combine(App.installer.InstallLocation, "fastclick", "fastclick.js");
            string formFunctionPath = Path.Combine(App.installer.InstallLocation, "js", "FormFunctionality.js");
            string formParserPath = Path.Combine(App.installer.InstallLocation, "js", "FormParser.js");
            string formValidationPath = Path.Combine(App.installer.InstallLocation, "js", "FormValidation.js");
            string dateFormat = Path.Combine(App.installer.InstallLocation, "js", "date-format.js");
            string formMockupPath = Path.Combine(App.installer.InstallLocation, "css", "form.css");

            // Every tag goes directly after <head>, so each call lands before the previous ones.
            // The head ends up as form.css, jQuery, date-format, FormFunctionality, fastclick,
            // FormParser, FormValidation, which puts jQuery ahead of the form scripts.
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, formValidationPath);
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, formParserPath);
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, fastClickPath);
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, formFunctionPath);
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, dateFormat);
            htmlContent = InsertScriptTagOnHtmlPage(htmlContent, jqueryPath);
            htmlContent = InsertStyleSheetTagOnHtmlPage(htmlContent, formMockupPath);

            return htmlContent;
        }

        public async Task DisplayFormErrorMessage(string errorMessage)
        {
            // Dropping the pending callback keeps a later successful save from running an action
            // that was requested with the failed one.
            afterSaveAction = null;

            await DisplayAlert("Error", "Please fix these errors before continuing: " + errorMessage, "OK");
        }

        public async Task LoadFormValues()
        {
            // A null or empty result pushes nothing, leaving the page's fields as they were
            // loaded.
            string formValuesJson = await FormValueLib.GetFormValuesJsonStringForFormInstance(EditingFormInstance, false);

            if (!string.IsNullOrEmpty(formValuesJson))
            {
                //save results in webview
                await EvaluateJavaScriptAsync(Constants.JsFunctions.setFormValues(formValuesJson));
            }
        }

        public void SaveForm(Func<Task> afterSaveAction = null)
        {
            this.afterSaveAction = afterSaveAction;

            // This call only starts validation on the page; the values are written later by
            // SaveFormValues, which runs the callback stored here.
            EvaluateJsOnWebView(Constants.JsFunctions.validateForm());
        }

        public async Task SaveFormValues(string valuesJson)
        {
            //If this FormInstance has a saved name, get it
            if (!EditingFormInstance.FormInstanceId.Equals(Guid.Empty))
            {
                // For an existing instance the stored name replaces the in-memory one, unless the
                // stored name is empty.
                string formName = await FormInstanceLib.GetFormInstanceNameByIdAsync(EditingFormInstance.FormInstanceId);
                if (!string.IsNullOrEmpty(formName)) EditingFormInstance.FormInstanceName = formName;
            }

            // Add's result replaces the id, so a new instance has its id before its values are
            // saved against it.
            EditingFormInstance.FormInstanceId = await EditingFormInstance.Add();      //save form results to DB

            try
            {
                await FormValueLib.SaveFormBulkValuesToFormInstance(EditingFormInstance, valuesJson);

                EditingFormInstance.HasBeenSaved = true;
                await EditingFormInstance.Update();
            }
            catch (Exception ex)
            {
                // On failure the page's base values are not reset and the callback is not run.
                await DisplayAlert("Error", ex.Message, "Continue");
                return;
            }

            //Reset base values to current new values, mark as 'not dirty'
            await EvaluateJavaScriptAsync(Constants.JsFunctions.resetFormBaseValues());

            Unfocus();
            DependencyService.Get<INativeOperations>().HideKeyboard();

            if (afterSaveAction != null) await afterSaveAction();                                                        //Execute afterSaveAction

            // Cleared so the callback runs at most once per SaveForm request.
            afterSaveAction = null;
        }

        public void DoWithIsDirtyWarning(Func<Task> action)
        {
            // The same action runs when the form is clean and when a dirty form is confirmed;
            // answering No does nothing.
            DoWithIsDirtyWarning(action, null, action);
        }

        public void DoWithIsDirtyWarning(Func<Task> yesAction, Func<Task> noAction, Func<Task> cleanAction,
            string isDirtyMessage = "There are unsaved changes to the form, are you sure you want to continue?")
        {
            awaitingIsDirtyYesAction = yesAction;
            awaitingIsDirtyNoAction = noAction;
            awaitingIsDirtyCleanAction = cleanAction;
            awaitingIsDirtyMessage = isDirtyMessage;

            // The task is not awaited. ExecuteIsDirtyActionResults must then be called with the
            // page's dirty flag to run one of the stored actions.
            EvaluateJavaScriptAsync(Constants.JsFunctions.getFormIsDirty());
        }

        public async Task ExecuteIsDirtyActionResults(bool isDirty)
        {

            // Example: after DoWithIsDirtyWarning(action), a clean form runs action at once. A
            // dirty form asks first, and choosing No runs the null no-action, which means nothing
            // happens.
            if (isDirty)
            {
                //If End-User wants to continue, execute initially requested action.
                if (await DisplayAlertDialog("Unsaved Changes", awaitingIsDirtyMessage, "Yes", "No"))
                {
                    if (awaitingIsDirtyYesAction != null) await awaitingIsDirtyYesAction();
                }

                //If they don't want to continue, wait/do nothing
                else
                {
                    if (awaitingIsDirtyNoAction != null) await awaitingIsDirtyNoAction();
                }
            }

            //If the Form is already clean, just continue to the requested action.
            else
            {
                if (awaitingIsDirtyCleanAction != null) await awaitingIsDirtyCleanAction();
            }

            // Reset after every outcome, so a repeated result without a new request runs nothing.
            awaitingIsDirtyYesAction = null;
            awaitingIsDirtyNoAction = null;
            awaitingIsDirtyCleanAction = null;
            awaitingIsDirtyMessage = null;
        }
    }
}
