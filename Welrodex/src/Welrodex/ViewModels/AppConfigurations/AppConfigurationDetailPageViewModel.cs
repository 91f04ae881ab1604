/*
 * Exposes one setting for binding and a command copying a given string to the clipboard through
 * the injected share service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.ViewModels.AppConfigurations;

public sealed partial class AppConfigurationDetailPageViewModel : ViewModelBase
{
    #region Constructors

    public AppConfigurationDetailPageViewModel(IShareService? shareService)
    {
        _shareService = shareService;
        // Starts from an empty setting until one is assigned.
        _appConfiguration = new AppConfiguration();
    }

    #endregion
    #region Relay Commands and Related Functions

    /// <summary>
    /// Generates CopyValueToClipboardCommand; it relies on a non-null share service from the
    /// constructor.
    /// </summary>
    [RelayCommand]
    private async Task CopyValueToClipboard(string value)
    {
        await _shareService!.CopyToClipboard(value);
    }

    #endregion
    #region Fields And Properties
    private readonly IShareService? _shareService;
    /// <summary>
    /// Generates an AppConfiguration property that raises change notifications.
    /// </summary>
    [ObservableProperty] private AppConfiguration _appConfiguration;
    #endregion
}
