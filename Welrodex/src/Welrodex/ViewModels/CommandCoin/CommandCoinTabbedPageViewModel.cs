/*
 * Backs the three-tab coin log screen. Each tab binds to one of three collections, one per entry
 * of CoinTypes, and RefreshCoinList reloads all three from the coin service whenever the page
 * appears or after a delete. Add and row selection hand off to the navigation service, while
 * Export writes all three categories into one CSV file and passes it to the share service. Clear
 * deletes the category matching SelectedTabIndex and ClearAll deletes every category, each after a
 * yes/no alert. More routes its action-sheet choice into the same Export, Clear and ClearAll
 * paths, so their two-second repeat guards apply there too.
 */
using System.Collections.ObjectModel;
using Welrodex.Exceptions;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.GlobalDatabase;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.IO.Abstractions;
using Telerik.Maui.Controls.DataGrid;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Constants;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using CommandCoin = Welrodex.Models.GlobalDatabase.CommandCoin;

namespace Welrodex.ViewModels.CommandCoin;

public sealed partial class CommandCoinTabbedPageViewModel : ViewModelBase
{
    #region Private fields
        
    private readonly IAlertService _alertService;
    /// <summary>
    /// Supplies the per-type queries and the deletes; every read and delete in this class goes
    /// through it.
    /// </summary>
    private readonly ICommandCoinService _commandCoinService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<CommandCoinTabbedPageViewModel> _logger;
    private readonly INavigationService _navigationService;
    private readonly IShareService _shareService;
    /// <summary>
    /// The same name is used for the file that is created, for the path that is checked before
    /// sharing, and for the name offered to the share target.
    /// </summary>
    private const string CoinLogFileName = "Command_Coin_Log.csv";
    
    /// <summary>
    /// Bound to the tab control; Clear uses it both as an index into CoinTypes and as the switch
    /// value choosing which category to delete.
    /// </summary>
    [ObservableProperty] private int _selectedTabIndex;
    /// <summary>
    /// Display titles for the three tabs, in the same order as the CoinTypes entries the lists
    /// below are filtered by.
    /// </summary>
    [ObservableProperty] private string _commandCoinTypeZeroString;
    [ObservableProperty] private string _commandCoinTypeOneString;
    [ObservableProperty] private string _commandCoinTypeTwoString;
    /// <summary>
    /// Hold CoinTypes[0..2] so the view can bind to the category keys that the lists are filtered
    /// by.
    /// </summary>
    [ObservableProperty] private string _commandCoinTypeZero;
    [ObservableProperty] private string _commandCoinTypeOne;
    [ObservableProperty] private string _commandCoinTypeTwo;
    /// <summary>
    /// Replaced with new instances by RefreshCoinList rather than mutated, so the generated setters
    /// raise a change notification and the grids rebind.
    /// </summary>
    [ObservableProperty] private ObservableCollection<Models.GlobalDatabase.CommandCoin>? _commandCoinsTypeZeroList;
    [ObservableProperty] private ObservableCollection<Models.GlobalDatabase.CommandCoin>? _commandCoinsTypeOneList;
    [ObservableProperty] private ObservableCollection<Models.GlobalDatabase.CommandCoin>? _commandCoinsTypeTwoList;
        
    #endregion

    private string _pageTitle;
    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }
    
    /// <summary>Constructor of the command coin tabbed page</summary>
    /// <param name="alertService">AlertService injected by dependency injection.</param>
    /// <param name="commandCoinService">CommandCoinService injected by dependency injection.</param>
    /// <param name="fileAccessService">FileAccessService injected by dependency injection.</param>
    /// <param name="logger">Logger injected by dependency injection.</param>
    /// <param name="navigationService">NavigationService injected by dependency injection.</param>
    /// <param name="shareService">ShareService injected by dependency injection.</param>
    public CommandCoinTabbedPageViewModel(IAlertService alertService, ICommandCoinService commandCoinService, 
        IFileAccessService fileAccessService, ILogger<CommandCoinTabbedPageViewModel> logger,  
        INavigationService navigationService, IShareService shareService)
    {
        _alertService = alertService;
        _commandCoinService = commandCoinService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _navigationService = navigationService;
        _shareService = shareService;

        CommandCoinTypeZeroString = "Operations and Maintenance, Navy (O&MN) Fund Coin Log";
        CommandCoinTypeOneString = "Official Representation Fund Coin Log";
        CommandCoinTypeTwoString = "Personal Fund Coin Log";
        
        // Tab order is fixed here: tab 0 is CoinTypes[0], and so on, matching the indexes Clear
        // and RefreshCoinList use.
        CommandCoinTypeZero = Models.GlobalDatabase.CommandCoin.CoinTypes[0];
        CommandCoinTypeOne = Models.GlobalDatabase.CommandCoin.CoinTypes[1];
        CommandCoinTypeTwo = Models.GlobalDatabase.CommandCoin.CoinTypes[2];

        // The lists start empty and stay empty until Appearing runs the first load.
        CommandCoinsTypeZeroList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>();
        CommandCoinsTypeOneList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>();
        CommandCoinsTypeTwoList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>();
    }
    
    /// <summary>
    /// Static, so the two-second guards are shared by every instance of this view model, not kept
    /// per page. Each starts at MinValue so the first call always passes.
    /// </summary>
    private static DateTime _lastAddTime = DateTime.MinValue;
    private static DateTime _lastExportTime = DateTime.MinValue;
    private static DateTime _lastClearTime = DateTime.MinValue;
    private static DateTime _lastClearAllTime = DateTime.MinValue;

    #region Commands
    /// <summary>For when the page is opened.</summary>
    [RelayCommand]
    private async Task Appearing()
    {
        // Runs on every appearance, so entries added or changed on the creation and details pages
        // show up when the user comes back.
        await RefreshCoinList();
    }
    
    [RelayCommand]
    private void Add()
    {
        // Drops a second tap within two seconds, e.g. a tap at 10.0 s then at 11.5 s gives 1.5 < 2
        // and is ignored; a tap at 12.1 s passes.
        if ((DateTime.UtcNow - _lastAddTime).TotalSeconds < 2)
            return;
    
        _lastAddTime = DateTime.UtcNow;
        _navigationService.CommandCoinCreationPageNavigationHandler();
    }
    
    /// <summary>For when a row in a data grid was selected.</summary>
    /// <param name="eventArgs"></param>
    [RelayCommand]
    private void SelectionChanged(DataGridSelectionChangedEventArgs eventArgs)
    {
        try
        {
            // AddedItems is empty when a row is deselected, so the method returns without
            // navigating in that case.
            if (eventArgs.AddedItems.FirstOrDefault() is not Models.GlobalDatabase.CommandCoin item) return;
            _navigationService.CommandCoinDetailsPageNavigationHandler(item);
        }
        catch (Exception e)
        {
            // Logs the message and then rethrows, so the exception still reaches the command's
            // caller.
            _logger.LogError("Exception: {message}", e.Message);
            throw;
        }
    }
    
    /// <summary>For exporting all coins in all 3 database tables to a CSV and sharing it.</summary>
    [RelayCommand]
    private async Task Export()
    {
        if ((DateTime.UtcNow - _lastExportTime).TotalSeconds < 2)
            return;
    
        _lastExportTime = DateTime.UtcNow;
        // The export goes ahead only if the user accepts the personal-data warning; declining
        // leaves the file untouched.
        if (!await _alertService.DisplayPiiWarningAlert("Export"))
            return;
        
        try
        {
            var tempFilePath = await WriteCoinLogToCsv();
            // Shares only when a path came back and the file exists at that path.
            if (tempFilePath != null && _fileAccessService.FileExists(tempFilePath))
            {
                await _shareService.ShareFile(tempFilePath, CoinLogFileName);
            }
        }
        catch (Exception e)
        {
            // Catches failures from writing, permission (StoragePermissionException) and sharing
            // alike, showing the exception message in one alert.
            await _alertService.DisplayAlert("Export Error", e.Message, "OK");
        }
    }

    /// <summary>For clearing all coin logs in whatever current tab was open.</summary>
    [RelayCommand]
    private async Task Clear()
    {
        if ((DateTime.UtcNow - _lastClearTime).TotalSeconds < 2)
            return;
    
        _lastClearTime = DateTime.UtcNow;
        
        // The confirmation names the category by indexing CoinTypes with SelectedTabIndex, before
        // the try block.
        if (!await _alertService.DisplayAlert("Clear",
                $"Are you sure you want to clear the logs in {Models.GlobalDatabase.CommandCoin.CoinTypes[SelectedTabIndex]}?", "Yes", "No"))
        {
            return;
        }
        
        try
        {
            // There is no default case, so an index outside 0–2 deletes nothing and skips the
            // refresh.
            switch (SelectedTabIndex)
            {
                case 0:
                {
                    await _commandCoinService.DeleteCoinByTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[0]);
                    await RefreshCoinList();
                    break;
                }
                case 1:
                {
                    await _commandCoinService.DeleteCoinByTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[1]);
                    await RefreshCoinList();
                    break;
                }
                case 2:
                {
                    await _commandCoinService.DeleteCoinByTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[2]);
                    await RefreshCoinList();
                    break;
                }
            }
        }
        catch (Exception e)
        {
            await _alertService.DisplayAlert("Clear Error", e.Message, "OK");
        }
    }

    /// <summary>For clearing the command coin logs in all tabs.</summary>
    [RelayCommand]
    private async Task ClearAll()
    {
        if ((DateTime.UtcNow - _lastClearAllTime).TotalSeconds < 2)
            return;
    
        _lastClearAllTime = DateTime.UtcNow;
        
        // A single confirmation covers all three categories.
        if (!await _alertService.DisplayAlert("Clear All", "Are you sure you want to clear the logs in every tab?", "Yes", "No"))
            return;
        
        try
        {
            // Refreshing right after the delete makes all three tabs show empty lists.
            await _commandCoinService.DeleteAllCoinsAsync();
            await RefreshCoinList();
        }
        catch (Exception e)
        {
            await _alertService.DisplayAlert("Clear All Error", e.Message, "OK");
        }
    }
    
    /// <summary>Used to assist writing the three different tables' contents to a CSV as one file to be exported by the user using their phone.</summary>
    /// <returns>The temporary path of the three separate tables' data combined into one CSV</returns>
    private async Task<string?> WriteCoinLogToCsv()
    {
        // Creates the log file, or truncates it if it already exists, so each export starts from
        // an empty file.
        FileSystemStream fileStream = _fileAccessService.CreateAndReplaceFile(CoinLogFileName);
        // The writer owns the stream; disposing it in the finally block flushes the buffered lines
        // and closes the file before the path is returned for sharing.
        var writer = new StreamWriter(fileStream);
        try
        {
            //* For the O&MN coin data.
            await writer.WriteLineAsync("Operations and Maintenance, Navy (O&MN) Fund Coin Log,,,");
            // The header's recipient cell is quoted because its text contains a comma, which keeps
            // the CSV at four columns.
            await writer.WriteLineAsync("Date,Occasion,\"Recipient(Name, rank/title/position)\",Justification");
            var commandCoinsList = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[0]);
            
            foreach (var commandCoin in commandCoinsList)
            {
                // Entries with any of the four fields null are skipped entirely rather than
                // written with blank cells.
                if (commandCoin is not { CoinDate: not null, CoinOccasion: not null, CoinRecipient: not null, CoinJustification: not null }) continue;
                await writer.WriteLineAsync(GetCommaEscapedValue(commandCoin.CoinDate, 
                    commandCoin.CoinOccasion, commandCoin.CoinRecipient, commandCoin.CoinJustification));
            }

            //* For the ORF coin data
            await writer.WriteLineAsync(",,,");
            // Each section is separated by a row of three commas, i.e. four empty cells, followed
            // by a title row padded to four columns.
            await writer.WriteLineAsync("Official Representation Fund Coin Log,,,");
            await writer.WriteLineAsync("Date,Occasion,\"Recipient(Name, rank/title/position)\",Justification");
            var coinList = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[1]);
            
            foreach (var commandCoin in coinList)
            {
                if (commandCoin is not { CoinDate: not null, CoinOccasion: not null, CoinRecipient: not null, CoinJustification: not null }) continue;
                await writer.WriteLineAsync(GetCommaEscapedValue(commandCoin.CoinDate, 
                    commandCoin.CoinOccasion, commandCoin.CoinRecipient, commandCoin.CoinJustification));
            }
                
            //* For the Personal coin data
            await writer.WriteLineAsync(",,,");
            await writer.WriteLineAsync("Personal Fund Coin Log,,,");
            await writer.WriteLineAsync("Date,Occasion,\"Recipient(Name,rank/title/position)\",Justification");
            var personalList = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[2]);
            
            foreach (var commandCoin in personalList)
            {
                if (commandCoin is not { CoinDate: not null, CoinOccasion: not null, CoinRecipient: not null, CoinJustification: not null }) continue;
                await writer.WriteLineAsync(GetCommaEscapedValue(commandCoin.CoinDate, 
                    commandCoin.CoinOccasion, commandCoin.CoinRecipient, commandCoin.CoinJustification));
            }
        }
        finally
        {
            // Runs even if a query or a write throws, so the file handle is never left open.
            await writer.DisposeAsync();
        }
        
        // Outside Android the path is returned without asking for a permission.
        if (!BuildConditions.AndroidBuild)
        {
            return _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, CoinLogFileName);
        }
      
        // On Android the file has already been written at this point; the permission result only
        // decides whether its path is returned.
        var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
        if (status == PermissionStatus.Granted)
        {
           return _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, CoinLogFileName);
        }
        
        // Alerts and then throws, so Export's catch also shows an error alert and sharing is
        // skipped.
        await _alertService.DisplayStoragePermissionError("Storage permission is required");
        throw new StoragePermissionException();
    }
    
    /// <summary>For converting four string values into one comma escaped string representation.</summary>
    /// <param name="date"></param>
    /// <param name="occasion"></param>
    /// <param name="recipient"></param>
    /// <param name="justification"></param>
    /// <returns>The four comma-escaped values in one string value.</returns>
    private static string GetCommaEscapedValue(string date, string occasion, string recipient, string justification)
    {
        // Doubles each embedded quote, as CSV requires inside a quoted field.
        static string Quote(string value) => value.Replace("\"", "\"\"");
        // Wraps every field in quotes so commas inside values stay in their cell, e.g. a recipient
        // A, B "C" becomes "A, B ""C""".
        return $"\"{Quote(date)}\",\"{Quote(occasion)}\",\"{Quote(recipient)}\",\"{Quote(justification)}\"";
    }

    /// <summary>For refreshing the list of Command Coins in all tabs.</summary>
    private async Task RefreshCoinList()
    {
        // The three categories are queried one after another, and each tab's collection is swapped
        // as soon as its query finishes.
        var list = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[0]);
        CommandCoinsTypeZeroList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>(list);
        list = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[1]);
        CommandCoinsTypeOneList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>(list);
        list = await _commandCoinService.GetCoinsByCoinTypeAsync(Models.GlobalDatabase.CommandCoin.CoinTypes[2]);
        CommandCoinsTypeTwoList = new ObservableCollection<Models.GlobalDatabase.CommandCoin>(list);
    }
    
    /// <summary>The command logic of the more button in the command coin view.</summary>
    [RelayCommand]
    private async Task More()
    {
        // Cancel or dismissal returns a value matching no case, so nothing runs.
        switch (await _alertService.DisplayActionSheet("More", "Cancel", null, "Share", "Clear log", "Clear all logs"))
        {
            case "Share":
                await Export();
                break;
            case "Clear log":
                await Clear();
                break;
            case "Clear all logs":
                await ClearAll();
                break;
        }
    }

    #endregion
}
