/*
 * Asks the user which kind of feedback ticket to send, then opens an email draft to the support
 * address. The subject names the app and ticket type, and the body holds blank Name and
 * Description sections followed by app, configuration, device and OS details read at call time.
 * Any failure along the way is logged and swallowed, so the caller never sees it.
 */
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;

namespace Welrodex.Services.Generic;

public class SupportTicketService(IAlertService alertService,
                                  IAppConfigurationService appConfigurationService,
                                  ILogger<SupportTicketService> logger,
                                  IShareService shareService) : ISupportTicketService
{
    public async Task CreateTicket()
    {
        try
        {
            var ticketType = await alertService.DisplayActionSheet("Submit Feedback",
                                                                   "Cancel",
                                                                   null,
                                                                   ["Bug", "Feature", "Support"]);

            // A null result or the cancel label means the sheet was dismissed, so no email is
            // composed.
            if (ticketType == null || ticketType == "Cancel")
                return;
            
            // Guid.Parse throws if the stored id is not a valid GUID; the catch then logs it and
            // no draft opens.
            var appConfigurationId = Guid.Parse(UserSettings.LastBootedAppConfigurationId);
            AppConfiguration configuration = await appConfigurationService.GetByAppConfigurationIdAsync(appConfigurationId);

            var subject = $@"{AppInfo.Name} - {ticketType} Ticket";

            var body = $@"Name:


Description:


Application: {AppInfo.Name} v{AppInfo.VersionString}
Configuration: {configuration.DisplayTitle} v{configuration.CurrentlyInstalledVersionLabel}
Device: {DeviceInfo.Manufacturer} {DeviceInfo.Model} ({DeviceInfo.DeviceType.ToString()})
Operating System: {DeviceInfo.Platform.ToString()} {DeviceInfo.VersionString}";

            await shareService.ComposeEmailAsync([BuildSettings.SupportEmail], subject, body);
        }
        catch (Exception e)
        {
            logger.LogError("Exception: {message}", e.Message);
        }
    }
}
