/*
 * Wraps the platform email, SMS, phone dialer, clipboard, browser, file launcher and share APIs
 * behind one service. Every dependency arrives through the constructor. Each action first checks
 * whether the platform supports it, or catches the failure, and then shows an alert. Browser and
 * file launching treat NotSupportedException apart from other errors and offer a fallback: copying
 * the URL, or the system share sheet. FmsResultsShareRequest asks the user to pick email or text
 * and passes the result text into the matching compose method with no recipients.
 */
using Welrodex.Interfaces.Generic;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace Welrodex.Services.Generic;

public sealed class ShareService : IShareService
{
    private IAlertService _alertService;
    private IBrowser _browser;
    private IClipboard _clipboard;
    private IEmail _email;
    private IPhoneDialer _phoneDialer;
    private ILauncher _launcher;
    private ILogger<ShareService> _logger;
    private INotificationService _notificationService;
    private IShare _share;
    private ISms _sms;

    public ShareService(IAlertService alertService, IBrowser browser, IClipboard clipboard, IEmail email, IPhoneDialer phoneDialer, ILauncher launcher, ILogger<ShareService> logger, INotificationService notificationService, IShare share, ISms sms)
    {
        _alertService = alertService;
        _browser = browser;
        _clipboard = clipboard;
        _email = email;
        _phoneDialer = phoneDialer;
        _launcher = launcher;
        _logger = logger;
        _notificationService = notificationService;
        _share = share;
        _sms = sms;
    }

    /// <summary>
    /// Starts composition without awaiting it, unlike ComposeEmailAsync, so the call returns as
    /// soon as the composer is requested.
    /// </summary>
    public void ComposeEmail(string[] recipients,
                             string subject = "",
                             string body = "",
                             EmailAttachment[]? attachments = null)
    {
        if (_email.IsComposeSupported)
        {
            // ToList copies the recipients, so a null array throws here, while an empty one opens
            // a composer with no addressees.
            var email = new EmailMessage
            {
                Body = body,
                Subject = subject,

                To = recipients.ToList()
            };

            if (attachments is not null)
            {
                foreach (var attachment in attachments)
                {
                    // The null-conditional skips adding attachments when the message's Attachments
                    // collection is null.
                    email.Attachments?.Add(attachment);
                }
            }

            _email.ComposeAsync(email);
        }
        else
        {
            _alertService.DisplayAlert("Error", "Email composition is not supported on this device.", "OK");
        }
    }

    /// <summary>
    /// Same steps as ComposeEmail, but awaits the composer or the alert so callers can sequence on
    /// completion.
    /// </summary>
    public async Task ComposeEmailAsync(string[] recipients,
                                        string subject = "",
                                        string body = "",
                                        EmailAttachment[]? attachments = null)
    {
        if (_email.IsComposeSupported)
        {
            var email = new EmailMessage
            {
                Body = body,
                Subject = subject,

                To = recipients.ToList()
            };

            if (attachments is not null)
            {
                foreach (var attachment in attachments)
                {
                    email.Attachments?.Add(attachment);
                }
            }

            await _email.ComposeAsync(email);
        }
        else
        {
            await _alertService.DisplayAlert("Error", "Email composition is not supported on this device.", "OK");
        }
    }

    public void ComposeSms(string messageBody,
                           string[] recipients)
    {
        if (_sms.IsComposeSupported)
        {
            // The returned task is not awaited, so this method finishes before the SMS composer
            // appears.
            _sms.ComposeAsync(new SmsMessage
            {
                Body = messageBody,
                Recipients = recipients.ToList()
            });
        }
        else
        {
            _alertService.DisplayAlert("Error", "SMS is not supported on this device.", "OK");
        }
    }

    /// <summary>
    /// The toast appears only after SetTextAsync completes, so a failed copy shows no confirmation.
    /// </summary>
    public async Task CopyToClipboard(string text)
    {
        await _clipboard.SetTextAsync(text);
        await _notificationService.DisplayToastAsync("Copied to clipboard");
    }

    public void DialPhoneNumber(string phoneNumber)
    {
        if (_phoneDialer.IsSupported)
        {
            _phoneDialer.Open(phoneNumber);
        }
        else
        {
            _alertService.DisplayAlert("Error", "Phone dialer is not supported on this device.", "OK");
        }
    }

    public async Task LaunchBrowser(string url)
    {
        try
        {
            // External mode hands the URL to the system browser rather than an in-app view.
            await _browser.OpenAsync(url, BrowserLaunchMode.External);
        }

        catch (NotSupportedException ex)
        {
            // This handler precedes the general Exception one, so unsupported launches get the
            // clipboard offer instead of the plain error.
            _logger.LogError("Exception: {message}", ex.Message);

            // The URL is copied only when the confirmation returns true; otherwise nothing further
            // happens.
            if (await _alertService.DisplayConfirmationAlert("Unable to launch browser. Would you like to copy the URL to your clipboard?", "Confirmation", "Yes", "No"))
            {
                await CopyToClipboard(url);
            }
        }

        catch (Exception ex)
        {
            // Any other failure is logged and reported with no fallback offered.
            _logger.LogError("Exception: {message}", ex.Message);
            await _alertService.DisplayAlert("Error", "Unable to launch browser.", "OK");
        }
    }

    public async Task ShareFile(string shareFile, string shareName)
    {
        // The path is wrapped in a ShareFile, and shareName becomes the share sheet title.
        await _share.RequestAsync(new ShareFileRequest
        {
            Title = shareName,
            File = new ShareFile(shareFile)
        });
    }

    public async Task ShareTextRequest(string text,
                                       string title = "")
    {
        await _share.RequestAsync(new ShareTextRequest
        {
            Text = text,
            Title = title
        });
    }

    public async Task OpenWithThirdPartyApplication(string shareFile, string shareName)
    {
        try
        {
            // The launcher receives the path as a ReadOnlyFile, so the request itself only hands
            // the file over for reading.
            await _launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(shareFile),
                Title = shareName
            });
        }

        catch (NotSupportedException ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);

            // On a "Yes", the same path and name go to ShareFile, so the user can pick a target
            // app from the share sheet.
            if (await _alertService.DisplayConfirmationAlert("Would you like to open in another app?", "Unable to Launch", "Yes", "No"))
            {
                await ShareFile(shareFile, shareName);
            }
        }

        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            await _alertService.DisplayAlert("Error", "Unable to open the requested resource.", "OK");
        }
    }

    public async Task FmsResultsShareRequest(string text,
                                             string title = "FMS Results")
    {
        // The response is matched against the exact button labels, so "Cancel", or any other
        // value, falls through the switch and does nothing.
        string response = await _alertService.DisplayActionSheet("Share Results", "Cancel", null, "Email", "Text");

        switch (response)
        {
            case "Email":
                // An empty recipient array leaves the addressees for the user to enter; title
                // becomes the subject and text the body.
                await this.ComposeEmailAsync([], title, text);
                break;

            case "Text":
                // Uses the synchronous ComposeSms, so this branch does not wait for the SMS
                // composer.
                this.ComposeSms(text, []);
                break;
        }
    }
}
