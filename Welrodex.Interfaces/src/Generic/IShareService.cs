using Microsoft.Maui.ApplicationModel.Communication;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface for a service that implements MAUI's feature implementations for standard unconfigurable platform
/// sharing methods.
/// </summary>
public interface IShareService
{
    /// <summary>
    /// Opens the device 'new email' modal flow, and the user can optionally send the message. Not possible to send the
    /// email in the background without user interaction.
    /// </summary>
    /// <param name="recipient"></param>
    /// <param name="subject"></param>
    /// <param name="body"></param>
    /// <param name="attachments"></param>
    void ComposeEmail(string[] recipient, string subject = "", string body = "", EmailAttachment[] attachments = default);

    /// <summary>
    /// Opens the device 'new email' modal flow, and the user can optionally send the message. Not possible to send the
    /// email in the background without user interaction.
    /// </summary>
    /// <param name="recipients"></param>
    /// <param name="subject"></param>
    /// <param name="body"></param>
    /// <param name="attachments"></param>
    /// <returns></returns>
    Task ComposeEmailAsync(string[] recipients, string subject = "", string body = "", EmailAttachment[] attachments = default);

    /// <summary>
    /// Opens the device 'new message' modal flow, and the user can optionally send the message. Not possible to send the
    /// SMS in the background without user interaction.
    /// </summary>
    /// <param name="messageBody"></param>
    /// <param name="recipients"></param>
    void ComposeSms(string messageBody, string[] recipients);

    /// <summary>
    /// Copies the input string to the device clipboard.
    /// </summary>
    /// <param name="text">The text to be copied to the device clipboard.</param>
    /// <returns></returns>
    Task CopyToClipboard(string text);

    /// <summary>
    /// Opens the device phone dialer, populating the phone number into the dialer for the user to press the call 
    /// button directly.
    /// </summary>
    /// <param name="phoneNumber"></param>
    void DialPhoneNumber(string phoneNumber);

    /// <summary>
    /// Opens a web browser on the device, navigating to the input parameter URL or document content.
    /// </summary>
    /// <param name="url">The string representation of a URL or document content to open in the device browser.</param>
    /// <returns></returns>
    Task LaunchBrowser(string url);

    /// <summary>
    /// Opens the device share modal with a file to be saved by the user on the device.
    /// </summary>
    /// <param name="shareFile"></param>
    /// <param name="shareName"></param>
    /// <returns></returns>
    Task ShareFile(string shareFile, string shareName);

    /// <summary>
    /// Shares the device with text content.
    /// </summary>
    /// <param name="text">The text to be shared by the device.</param>
    /// <param name="title">The title of the device share.</param>
    /// <returns></returns>
    Task ShareTextRequest(string text, string title = "");

    /// <summary>
    /// Opens the device share modal with a third part application to open and handle a file with contents by the user on the device.
    /// </summary>
    /// <param name="shareFile">The path of the file to be shared with a third party application.</param>
    /// <param name="shareName">The name of the file.</param>
    /// <returns></returns>
    Task OpenWithThirdPartyApplication(string shareFile, string shareName);

    /// <summary>
    /// Shares text content from the FMS Results into a third-party application installed on the device.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="title"></param>
    /// <returns></returns>
    Task FmsResultsShareRequest(string text, string title = "FMS Results");
}
