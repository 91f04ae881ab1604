/*
 * Backs the federal occupation detail page. It exposes the FedOcc's title, its description with
 * HTML tags removed, and a command that opens the TeldeNor site in the browser.
 */
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.TeldeNor.FedOcc;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

public partial class FedOccPageViewModel(IShareService shareService) : ViewModelBase
{
    private readonly IShareService _shareService = shareService;

    public required FedOcc FedOcc { get; set; }

    public string Title => FedOcc.Title;

    public string Description
    {
        get
        {
            // A null description becomes an empty string.
            if (FedOcc.Description == null)
                return string.Empty;
            // The lazy pattern removes each tag separately, so "<p>A</p><p>B</p>" becomes "AB".
            // Entities are left in place.
            return HtmlTagRegex().Replace(FedOcc.Description, string.Empty);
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
