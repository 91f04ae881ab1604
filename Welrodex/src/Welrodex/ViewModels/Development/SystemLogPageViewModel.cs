/*
 * Loads the app's log lines from a MetroLog LogController into a bindable collection, and joins
 * that collection into newline-separated text for copying to the clipboard or sharing. The
 * Appearing command reloads the log, so the list is rebuilt each time the page appears.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using MetroLog.Maui;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Welrodex.ViewModels.Development;

public sealed partial class SystemLogPageViewModel : ViewModelBase
{
    #region Fields
    private IShareService _shareService;
    private readonly LogController _logController;
    #endregion
    #region Constructor
    public SystemLogPageViewModel(IShareService shareService)
    {
        _shareService = shareService;
        // Created here instead of being injected, and it is the only log source this view model
        // reads.
        _logController = new LogController();
        _logItems = [];
    }
    #endregion
    #region Commands
    [RelayCommand]
    private async Task Appearing()
    {
        await GetLog();
    }

    [RelayCommand]
    private async Task CopyToClipBoard()
    {
        await _shareService.CopyToClipboard(LogItemsToString());
    }

    [RelayCommand]
    private async Task ShareLog()
    {
        await _shareService.ShareTextRequest(LogItemsToString(), "Debug Log");
    }

    [RelayCommand]
    private async Task GetLog()
    {
        // Clearing first makes repeated loads replace the list instead of adding duplicates, and a
        // null result leaves the list empty.
        LogItems.Clear();

        var logList = await _logController.GetLogList();

        if (logList is not null)
        {
            foreach (var item in logList)
            {
                LogItems.Add(new SystemLogItem { LogText = item });
            }
        }
    }
    #endregion
    #region Methods


    private string LogItemsToString()
    {
        var stringBuilder =   new System.Text.StringBuilder();

        // Each entry is followed by a line break, so an empty list gives an empty string.
        LogItems.ToList().ForEach(item => { stringBuilder.AppendLine(item.LogText); });

        return stringBuilder.ToString();
    }
    #endregion
    #region Properties
    /// <summary>
    /// The icon of the page's Refresh toolbar item.
    /// </summary>
    public FontImageSource RefreshIcon { get; } = new()
    {
        FontFamily = "BootstrapIcons",
        Glyph = Constants.BootstrapIcons.BiArrowClockwise,
        Size = 20
    };

    [ObservableProperty]
    private ObservableCollection<SystemLogItem>
        _logItems;
    #endregion
}
