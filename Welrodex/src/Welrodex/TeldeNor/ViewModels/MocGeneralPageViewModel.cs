/*
 * Shows one MOC's description as HTML in a web view, loaded on first appearance, and sends web
 * links to the external browser instead of loading them in the view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.TeldeNor;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;
using Microsoft.Extensions.Logging;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// General tab of a MOC: shows the MOC's description in a web view; web links open in the browser.
/// </summary>
public partial class MocGeneralPageViewModel(IMocService mocService, IShareService shareService, ILogger<MocGeneralPageViewModel> logger) : ViewModelBase
{
    private readonly IMocService _mocService = mocService;
    private readonly IShareService _shareService = shareService;
    private readonly ILogger<MocGeneralPageViewModel> _logger = logger;

    [ObservableProperty] private WebViewSource _webViewSource;

    public required Moc Moc { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        if (WebViewSource is not null)
            return;

        WebViewSource = new HtmlWebViewSource { Html = await _mocService.GetMocDescription(Moc) };
    }

    [RelayCommand]
    private async Task Navigating(WebNavigatingEventArgs eventArgs)
    {
        // This culture comparison is case-sensitive and also matches https; other schemes, and an
        // uppercase HTTP, load inside the web view.
        if (!eventArgs.Url.StartsWith("http", StringComparison.CurrentCulture))
            return;

        // Cancel is set before the first await, because the event has already returned once the
        // command yields.
        eventArgs.Cancel = true;

        try
        {
            await _shareService.LaunchBrowser(eventArgs.Url);
        }
        catch (Exception e)
        {
            // A failed launch is only logged, and the web view stays where it was.
            _logger.LogError("Exception: {message}", e.Message);
        }
    }
}
