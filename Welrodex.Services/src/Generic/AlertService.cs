using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Threading.Tasks;

namespace Welrodex.Services.Generic
{
    public class AlertService: IAlertService
    {
        private IAppSettingsService _appSettingsService;

        public AlertService(IAppSettingsService appSettingsService)
        {
            _appSettingsService = appSettingsService;
        }

        /// <summary>
        /// Used to gain access to application display methods
        /// </summary>
        /// <returns>returns the page currently shown, or null if there is none</returns>
        private static Microsoft.Maui.Controls.Page? GetCurrentPage()
        {
            var app = Microsoft.Maui.Controls.Application.Current;
            if (app?.MainPage == null) return null;

            var mainPage = app.MainPage;
            if (mainPage is Microsoft.Maui.Controls.NavigationPage navigationPage)
                mainPage = navigationPage.CurrentPage;

            // If there's a modal being displayed, return that instead
            if (mainPage.Navigation?.ModalStack?.Count > 0)
            {
                return mainPage.Navigation.ModalStack[^1];
            }

            return mainPage;
        }

        #region public methods

        /// <summary>
        /// Displays an action sheet for user input.
        /// </summary>
        /// <param name="actionSheetTitle">The title of the action sheet.</param>
        /// <param name="actionSheetCancel">The cancel button text of the action sheet.</param>
        /// <param name="actionSheetDestruction">The destructive button text of the action sheet.</param>
        /// <param name="actionSheetButtons">An array of button texts for the action sheet.</param>
        /// <returns>A Task<string> that returns the button text of the selected action.</returns>
        public Task<string> DisplayActionSheet(string actionSheetTitle = "", string actionSheetCancel = "Cancel", string actionSheetDestruction = null, params string[] actionSheetButtons)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return null;
                return await page.DisplayActionSheet(actionSheetTitle, actionSheetCancel, actionSheetDestruction, actionSheetButtons);
            });
        }

        /// <summary>
        /// Displays a simple alert with a message and a cancel button.
        /// </summary>
        /// <param name="alertTitle">The title of the alert.</param>
        /// <param name="alertMessage">The message of the alert.</param>
        /// <param name="alertCancel">The text of the cancel button.</param>
        /// <returns>A Task</returns>
        public Task DisplayAlert(string alertTitle, string alertMessage, string alertCancel = "OK")
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page != null)
                {
                    await page.DisplayAlert(alertTitle, alertMessage, alertCancel);
                }
            });
        }

        /// <summary>
        /// Displays an alert with a message and two buttons (accept and cancel).
        /// </summary>
        /// <param name="alertTitle">The title of the alert.</param>
        /// <param name="alertMessage">The message of the alert.</param>
        /// <param name="alertAccept">The text of the accept button.</param>
        /// <param name="alertCancel">The text of the cancel button.</param>
        /// <returns>A Task<bool> that returns true if the accept button is clicked, false otherwise.</returns>
        public Task<bool> DisplayAlert(string alertTitle, string alertMessage, string alertAccept, string alertCancel)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert(alertTitle, alertMessage, alertAccept, alertCancel);
            });
        }

        /// <summary>
        /// Displays a confirmation alert with accept and cancel buttons.
        /// </summary>
        /// <param name="confirmationMessage">The message of the confirmation alert.</param>
        /// <param name="confirmationTitle">The title of the confirmation alert. Default is "Confirmation".</param>
        /// <param name="confirmationAccept">The text of the accept button. Default is "Yes".</param>
        /// <param name="confirmationCancel">The text of the cancel button. Default is "No".</param>
        /// <returns>A Task<bool> that returns true if the accept button is pressed, false if the cancel button is pressed.</returns>
        public Task<bool> DisplayConfirmationAlert(string confirmationMessage, string confirmationTitle = "Confirmation", string confirmationAccept = "Yes", string confirmationCancel = "No")
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert(confirmationTitle, confirmationMessage, confirmationAccept, confirmationCancel);
            });
        }

        public Task DisplayConnectivityAlertAsync()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return;
                await page.DisplayAlert("Error", "You need an active connection to use this feature.\n\nPlease check your connection and try again.", "OK");
            });
        }

        public Task<bool> DisplayConnectionSpeedAlertAsync()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert("Connection Speed", "You are not connected to Wi-Fi; data rates may apply for this download.", "Continue", "Cancel");
            });
        }

        public Task<bool> DisplayPiiWarningAlert(string alertAccept = "Export")
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert(_appSettingsService.PiiDisclosureWarningTitle, _appSettingsService.PiiDisclosureWarningMessage, alertAccept, "Cancel" );
            });
        }

        public Task<string> DisplayPromptAsync(string title, string message, string initialValue = null, string accept = "OK", string cancel = "Cancel")
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return null;
                return await page.DisplayPromptAsync(title, message, accept: accept, cancel: cancel, initialValue: initialValue);
            });
        }

        public Task<bool> FmsCutsUpdateConfirmation()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert("Update Available", 
                    "Recent minimum FMS cut scores are available.", 
                    "Update", "Cancel");
            });
        }

        public Task<bool> DisplayNavigationConfirmationAlert(string navigationMessage)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert("Navigation", navigationMessage, "OK", "Cancel");
            });
        }

        public Task<bool> DisplayCloseAppConfirmationAlert()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return false;
                return await page.DisplayAlert("Close App", "Are you sure you want to exit the application?", "Yes", "No");
            });
        }

        public Task DisplayStoragePermissionError(string errorMessage = "Storage permission is required")
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var page = GetCurrentPage();
                if (page == null) return;
                await page.DisplayAlert("Storage Permission Denied", errorMessage, "OK");
            });
        }

        #endregion
    }
}
