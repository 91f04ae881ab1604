/*
 * Hosts three list tabs, one for each of CommandCoinLib.CoinTypes at indexes 0, 1 and 2, plus
 * toolbar items to add, export, clear the current tab, clear all, or close. It stores itself in
 * the static Instance so each list page it builds can add itself to listViewPages, which the clear
 * actions walk to reload lists. Export shows a PII warning, writes every log to a CSV file in
 * local storage, moves it to the external storage path, then opens it with a native viewer on
 * Android or a modal preview page on iOS.
 */
using WELRODEX.Abstractions;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using PCLStorage;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using QUAVIDOR.Data.Lib;
using QUAVIDOR.Data.Models;
using XLabs.Ioc;
using Xamarin.Forms;

namespace QUAVIDOR.Forms.Pages
{
    public partial class CommandCoinTabbedPage : WelrodexTabbedPage
    {
        /// <summary>
        /// One name serves the local file, the external file and the preview title.
        /// </summary>
        string coinLogFileName = "Command_Coin_Log.csv";

        /// <summary>
        /// Reassigned by every construction, so it refers to the most recently built tabbed page.
        /// </summary>
        public static CommandCoinTabbedPage Instance { get; private set; }

        public List<CommandCoinListViewPage> listViewPages;

        public CommandCoinTabbedPage()
        {
            this.InitializeComponent();

            // Instance and listViewPages must both exist before the list pages below are
            // constructed, because each of those constructors adds itself to
            // Instance.listViewPages.
            Instance = this;
            listViewPages = new List<CommandCoinListViewPage>();

            NavigationPage.SetHasBackButton(this, false);

            SetUpNavBar();

            var commandCoinLibTypes = CommandCoinLib.CoinTypes;

            // Adding individual list pages for each standard field. See QUAVIDOR.Data.Lib.CommandCoinLib for standard fields
            CommandCoinListViewPage APFCoinsListViewPage = new CommandCoinListViewPage(commandCoinLibTypes[0], "Appropriated Fund Coin Log");
            // The tab title is the coin type itself; OnClearClicked relies on this, comparing
            // CurrentPage.Title with each list's coinType and passing it to DeleteCoinByTypeAsync.
            APFCoinsListViewPage.Title = commandCoinLibTypes[0];

            // An icon is set only when a style path is configured; otherwise the tab has none.
            if (!string.IsNullOrEmpty(DynamicStyles.CommandCoinAPFIconImage))
            {
                APFCoinsListViewPage.Icon = new FileImageSource()
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinAPFIconImage, false)
                };
            }

            this.Children.Add(APFCoinsListViewPage);

            CommandCoinListViewPage ORFCoinsListViewPage = new CommandCoinListViewPage(commandCoinLibTypes[1], "Official Representation Fund Coin Log");
            ORFCoinsListViewPage.Title = commandCoinLibTypes[1];

            if (!string.IsNullOrEmpty(DynamicStyles.CommandCoinORFIconImage))
            {
                ORFCoinsListViewPage.Icon = new FileImageSource()
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinORFIconImage, false)
                };
            }

            this.Children.Add(ORFCoinsListViewPage);

            CommandCoinListViewPage PersonalCoinsListViewPage = new CommandCoinListViewPage(commandCoinLibTypes[2], "Personal Fund Coin Log");
            PersonalCoinsListViewPage.Title = commandCoinLibTypes[2];

            if (!string.IsNullOrEmpty(DynamicStyles.CommandCoinPersonalIconImage))
            {
                PersonalCoinsListViewPage.Icon = new FileImageSource()
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinPersonalIconImage, false)
                };
            }

            this.Children.Add(PersonalCoinsListViewPage);
        }

        private void SetUpNavBar()
        {
            var add = new ToolbarItem
            {
                Text = "Add",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinAddMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnAddClicked())
            };

            var export = new ToolbarItem
            {
                Text = "Export",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinExportMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnExportClicked())
            };

            var clear = new ToolbarItem
            {
                Text = "Clear",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinClearMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnClearClicked())
            };

            var clearAll = new ToolbarItem
            {
                Text = "Clear All",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinClearAllMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnClearAllClicked())
            };

            var cancel = new ToolbarItem
            {
                Text = "Close",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinExitMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnCloseClicked())
            };

            // The order in which the items are added is the order they appear in the toolbar.
            ToolbarItems.Add(add);
            ToolbarItems.Add(export);
            ToolbarItems.Add(clear);
            ToolbarItems.Add(clearAll);
            ToolbarItems.Add(cancel);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task OnAddClicked()
        {
            await Navigation.PushAsync(new CreateCommandCoinPage(true));
        }

        private async Task OnExportClicked()
        {
            // Nothing is written when the user picks Cancel.
            var accept = await DisplayAlert(ApplicationSettings.PIIDisclosureWarningTitle, ApplicationSettings.PIIDisclosureWarningMessage, "Export", "Cancel");

            if (accept)
            {
                var filePath = await WriteCoinLogToCsv(coinLogFileName);

                // Null comes back from WriteCoinLogToCsv when storage permission is denied, and
                // the alert has already been shown there.
                if (filePath == null)
                {
                    return;
                }

                // On any platform other than Android or iOS, the file is written but not opened.
                if (Device.RuntimePlatform == "Android")
                {
                    var nativeOperations = Resolver.Resolve<INativeOperations>();
                    nativeOperations.OpenFileExternally(filePath, "text/csv");
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    // For iOS push the full preview page
                    var csvFilePage = new PDFPreviewPage(filePath, coinLogFileName, true)
                    {
                        PresentedModally = true
                    };

                    // The preview is wrapped in its own navigation page so it has a navigation bar
                    // while shown modally.
                    await Navigation.PushModalAsync(new WelrodexNavigationPage(csvFilePage));
                }
            }
        }

        /// <summary>
        /// Method used to write the CSV file that the user will be able to download or open.
        /// Returns the File Path to the csv
        /// </summary>
        private async Task<string> WriteCoinLogToCsv(string fileName)
        {
            // ReplaceExisting overwrites any local copy left by an earlier export.
            IFile csvFile = await FileSystem.Current.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            // Disposing the writer at the end of the using block flushes and closes the file,
            // which has to happen before the move below.
            using (StreamWriter writer = new StreamWriter(await csvFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite)))
            {
                // Each section is a title row padded with commas to four columns, a header row,
                // one row per coin, and then a ",,," spacer row; the recipient header is quoted
                // because its text contains a comma.
                writer.WriteLine("Appropriated Fund Coin Log,,,");
                writer.WriteLine("Date,Occasion,\"Recipient(Name, rank/title/position)\",Justification");

                // Sections are written in CoinTypes order, matching the tab order.
                foreach (var coin in await CommandCoinLib.GetCoinsByCoinTypeAsync(CommandCoinLib.CoinTypes[0]))
                {
                    writer.WriteLine(GetCommaEscapedValue(coin.CoinDate, coin.CoinOccasion, coin.CoinRecipient, coin.CoinJustification));
                }

                writer.WriteLine(",,,");
                writer.WriteLine("Official Representation Fund Coin Log,,,");
                writer.WriteLine("Date,Occasion,\"Recipient(Name, rank/title/position)\",Justification");

                foreach (var coin in await CommandCoinLib.GetCoinsByCoinTypeAsync(CommandCoinLib.CoinTypes[1]))
                {
                    writer.WriteLine(GetCommaEscapedValue(coin.CoinDate, coin.CoinOccasion, coin.CoinRecipient, coin.CoinJustification));
                }

                writer.WriteLine(",,,");
                writer.WriteLine("Personal Fund Coin Log,,,");
                writer.WriteLine("Date,Occasion,\"Recipient(Name,rank/title/position)\",Justification");

                foreach (var coin in await CommandCoinLib.GetCoinsByCoinTypeAsync(CommandCoinLib.CoinTypes[2]))
                {
                    writer.WriteLine(GetCommaEscapedValue(coin.CoinDate, coin.CoinOccasion, coin.CoinRecipient, coin.CoinJustification));
                }
            }

            // The permission request comes after the local file is written; on iOS and on Android
            // API 22 or lower, the code goes straight to building the path.
            var nativeOperations = Resolver.Resolve<INativeOperations>();

            // On Android above API 22 the storage permission must be requested
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                if (await PermissionsManager.RequestStoragePermissionAsync())
                {
                    nativeOperations.CheckAndCreateExternaDirectory();
                }
                else
                {
                    await DisplayAlert("Storage permission is denied", "Access to the device storage is required to export the command coin log. If you wish to view the command log file, permission must be given to the application to support this function.", "Ok");
                    // Returning null stops the export, and the file stays in local storage.
                    return null;
                }
            }

            var csvFilePath = System.IO.Path.Combine(nativeOperations.ExternalStoragePath, fileName);

            // Delete the file if it already exists
            var fileDeleteing = await FileSystem.Current.GetFileFromPathAsync(csvFilePath);

            if (fileDeleteing != null)
            {
                await fileDeleteing.DeleteAsync();
            }

            // The local file is moved, not copied, so after a successful export only the external
            // copy remains.
            await csvFile.MoveAsync(csvFilePath, NameCollisionOption.ReplaceExisting);

            return csvFilePath;
        }

        private string GetCommaEscapedValue(string date, string occasion, string recipient, string justification)
        {
            // Every field is wrapped in quotes, so commas and line breaks inside a value stay in
            // one cell. For example, the occasion Dinner, "Gala" is written as "Dinner, ""Gala""".
            return "\"" + EscapeQuotes(date) + "\",\"" + EscapeQuotes(occasion) + "\",\"" + EscapeQuotes(recipient) + "\",\"" + EscapeQuotes(justification) + "\"";
        }

        private static string EscapeQuotes(string value)
        {
            // A null value becomes an empty quoted field, and each double quote is doubled as CSV
            // requires.
            return (value ?? string.Empty).Replace("\"", "\"\"");
        }

        private async Task OnClearClicked()
        {
            var accept = await DisplayAlert("Clear", "Are you sure you want to clear the logs in the current tab?", "Yes", "No");
            if (accept)
            {
                // CurrentPage.Title matches a coin type because each tab's title was set to its
                // type in the constructor.
                await CommandCoinLib.DeleteCoinByTypeAsync(CurrentPage.Title);

                // Only the list whose coinType matches the current tab is reloaded; the other tabs
                // are left as they are.
                foreach(var listPage in listViewPages)
                {
                    if(listPage.coinType == CurrentPage.Title)
                    {
                        await listPage.RefreshCoinList();
                    }
                }
            }
        }

        private async Task OnClearAllClicked()
        {
            var accept = await DisplayAlert("Clear All", "Are you sure you want to clear the logs in every tab?", "Yes", "No");

            if (accept)
            {
                await CommandCoinLib.DeleteAllCoinsAsync();

                // Every registered list page is reloaded so that all tabs show empty lists.
                foreach(var listPage in listViewPages)
                {
                    await listPage.RefreshCoinList();
                }
            }
        }

        private async Task OnCloseClicked()
        {
            // Leaves through the modal stack instead of the navigation stack.
            await Navigation.PopModalAsync();
        }

    }
}
