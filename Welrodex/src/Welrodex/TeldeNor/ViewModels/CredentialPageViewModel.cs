/*
 * Backs the credential detail page. It exposes the Credential, its description with HTML tags
 * removed, and a command that opens the TeldeNor site in the browser.
 */
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

public partial class CredentialPageViewModel(IShareService shareService) : ViewModelBase
{
    private readonly IShareService _shareService = shareService;

    public required Credential Credential { get; set; }

    public string Description
    {
        get
        {
            // A null description becomes an empty string.
            if (Credential.Description == null)
                return string.Empty;
            // The lazy pattern removes each tag on its own, so "<b>Hi</b>" becomes "Hi". Entities
            // such as &amp; are left unchanged.
            return HtmlTagRegex().Replace(Credential.Description, string.Empty);
        }
    }

    [RelayCommand]
    private async Task NavigateToTeldeNor()
    {
        await _shareService.LaunchBrowser(TeldeNorConstants.TeldeNorUrl);
    }

    [GeneratedRegex("<.*?>")]
    private static partial Regex HtmlTagRegex();
}
