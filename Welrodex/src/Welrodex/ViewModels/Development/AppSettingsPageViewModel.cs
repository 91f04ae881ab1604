/*
 * Builds one switch cell per boolean setting into a table section each time the page appears, and
 * writes each toggle back through the settings service. The appearing command first unsubscribes
 * and removes every cell it added on the previous run, so repeated appearances don't stack
 * duplicate cells or leave old handlers attached. The list of added cells is the state carried
 * between runs, and it is what lets the command remove only its own cells and not others in the
 * section.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using Welrodex.Validation;

namespace Welrodex.ViewModels.Development;

public sealed partial class AppSettingsPageViewModel : ViewModelBase
{
    private IAppSettingsService appSettingsService;

    private readonly List<SwitchCell> addedSwitchCells = new();

    #region Xaml Bound Methods

    [RelayCommand]
    private async Task Appearing(TableSection tableSection)
    {
        var booleanSettings = await appSettingsService.GetBooleanSettings();

        foreach (var addedSwitchCell in addedSwitchCells)
        {
            addedSwitchCell.OnChanged -= SwitchCellOnChangedHandler;
            tableSection.Remove(addedSwitchCell);
        }
        addedSwitchCells.Clear();

        foreach(var booleanSetting in booleanSettings)
        {
            // Settings without a name are skipped, because the name serves both as the cell label
            // and as the key for reading and later updating the value.
            if (booleanSetting.SettingName is null)
            {
                continue;
            }

            var isOn = appSettingsService.GetBooleanValueForSettingByName(booleanSetting.SettingName);

            var switchCell = new SwitchCell()
            {
                On = isOn,
                Text = booleanSetting.SettingName
            };

            switchCell.OnChanged += SwitchCellOnChangedHandler;

            tableSection.Add(switchCell);
            addedSwitchCells.Add(switchCell);
        }
    }

    #endregion

    #region Event Handlers

    private void SwitchCellOnChangedHandler(object? sender, ToggledEventArgs eventArgs)
    {
        var senderSwitchCell = sender as SwitchCell;
        if (senderSwitchCell is null)
        {
            return;
        }

        // The cell's Text holds the setting name, so it is the key for the update.
        appSettingsService.UpdateBooleanSetting(senderSwitchCell.Text, senderSwitchCell.On);
    }

    #endregion

    #region Constructors

    public AppSettingsPageViewModel(IAppSettingsService appSettingsService)
    {
        this.appSettingsService = appSettingsService;
    }

    #endregion
}
