using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface for a service that offers common types of dialog and prompt implementations.
/// </summary>
public interface IAlertService
{
    /// <summary>
    /// Displays a native alert action sheet with a title, default cancel button, optional destruction button, and an array of buttons.
    /// </summary>
    /// <param name="actionSheetTitle">The title of the alert action sheet.</param>
    /// <param name="actionSheetCancel">The text of the default cancel button.</param>
    /// <param name="actionSheetDestruction">The text of the optional destructive button, which will be shown with a highlighted first tone.</param>
    /// <param name="actionSheetButtons">An optional array of additional buttons that will render under the higher-emphasis options.</param>
    /// <returns></returns>
    public Task<string> DisplayActionSheet(string actionSheetTitle = "", string actionSheetCancel = "Cancel", string actionSheetDestruction = default, params string[] actionSheetButtons);

    /// <summary>
    /// Displays a native alert dialog with a title, a message, and a cancellation button.
    /// </summary>
    /// <param name="alertTitle">The title to be displayed in the alert dialog.</param>
    /// <param name="alertMessage">The message to be displayed in the alert dialog.</param>
    /// <param name="alertCancel">The text to be displayed by the cancellation button.</param>
    /// <returns></returns>
    public Task DisplayAlert(string alertTitle, string alertMessage, string alertCancel = "OK");

    /// <summary>
    /// Displays a native alert dialog with a title, a message, an acceptance button, and a cancellation button.
    /// </summary>
    /// <param name="alertTitle">The title to be displayed in the alert dialog.</param>
    /// <param name="alertMessage">The message to be displayed in the alert dialog.</param>
    /// <param name="alertAccept">The text to be displayed by the acceptance button.</param>
    /// <param name="alertCancel">The text to be displayed by the cancellation button.</param>
    /// <returns></returns>
    public Task<bool> DisplayAlert(string alertTitle, string alertMessage, string alertAccept, string alertCancel);

    /// <summary>
    /// Displays a native alert dialog asking for confirmation with a message, cutomizable title, and customizable accept and cancel buttons.
    /// </summary>
    /// <param name="confirmationMessage">Message asking for confirmation</param>
    /// <param name="confirmationTitle">Optional title for the alert</param>
    /// <param name="confirmationAccept">Optional custom text for the acceptance button</param>
    /// <param name="confirmationCancel">Optional custom text for the cancellation button</param>
    /// <returns></returns>
    public Task<bool> DisplayConfirmationAlert(string confirmationMessage, string confirmationTitle = "Confirmation", string confirmationAccept = "Yes", string confirmationCancel = "No");

    /// <summary>
    /// Displays an alert used when the app does not recognize network connectivity on the device.
    /// </summary>
    /// <returns></returns>
    public Task DisplayConnectivityAlertAsync();

    /// <summary>
    /// Displays an alert dialog used when the app does not recognize the connection speed for the device.
    /// </summary>
    /// <returns></returns>
    public Task<bool> DisplayConnectionSpeedAlertAsync();

    /// <summary>
    /// Displays an alert dialog used when exporting username data from badge settings. The dialog displays a warning header and a disclaimer, and offers customizable accept and cancel buttons.
    /// </summary>
    /// <param name="alertAccept">Optional custom text for the acceptance button</param>
    /// <returns></returns>
    public Task<bool> DisplayPiiWarningAlert(string alertAccept = "Export");

    /// <summary>
    /// Displays an alert dialog when storage access is required but has not been granted.
    /// </summary>
    /// <param name="errorMessage">Optional custom error message</param>
    /// <returns></returns>
    public Task DisplayStoragePermissionError(string errorMessage = "Storage permission is required");

    /// <summary>
    /// Displays a native prompt dialog that lets the user enter text.
    /// </summary>
    /// <param name="title">The title of the prompt.</param>
    /// <param name="message">The message of the prompt.</param>
    /// <param name="initialValue">Optional text to prefill the entry with.</param>
    /// <param name="accept">The text of the acceptance button.</param>
    /// <param name="cancel">The text of the cancellation button.</param>
    /// <returns>The entered text, or null when cancelled.</returns>
    public Task<string> DisplayPromptAsync(string title, string message, string initialValue = null, string accept = "OK", string cancel = "Cancel");

    /// <summary>
    /// Displays a confirmation alert before updating the FMS cuts.
    /// </summary>
    /// <returns>True if the update was confirmed</returns>
    public Task<bool> FmsCutsUpdateConfirmation();

    /// <summary>
    /// Displays a redirection confirmation alert popup
    /// </summary>
    /// <param name="navigationMessage">The redirection message</param>
    /// <returns></returns>
    public Task<bool> DisplayNavigationConfirmationAlert(string navigationMessage);

    /// <summary>
    /// Displays an application closure confirmation alert popup
    /// </summary>
    /// <returns>True if closure was confirmed</returns>
    public Task<bool> DisplayCloseAppConfirmationAlert();
}
