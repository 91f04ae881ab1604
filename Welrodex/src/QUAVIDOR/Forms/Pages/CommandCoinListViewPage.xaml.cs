/*
 * Shows one tab of coin logs for a single coin type. On construction it binds to itself so the
 * XAML can reach CoinList, and registers in CommandCoinTabbedPage.Instance.listViewPages so the
 * tabbed page can reload it after clearing. Each appearance reloads its coins, and tapping a row
 * opens the details page.
 */
using WELRODEX.Forms.Pages;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QUAVIDOR.Data.Lib;
using QUAVIDOR.Data.Models;
using Xamarin.Forms;

namespace QUAVIDOR.Forms.Pages
{
    public partial class CommandCoinListViewPage : BackgroundImagePage
    {
        public string coinType;
        public readonly BindableProperty CoinListProperty = BindableProperty.Create("CoinList", typeof(ObservableCollection<CommandCoin>), typeof(CommandCoinListViewPage));

        public CommandCoinListViewPage(string coinType, string listViewTitle)
        {
            this.InitializeComponent();
            this.coinType = coinType;
            this.BindingContext = this;

            ListViewTitle.Text = listViewTitle;

            // Needs the tabbed page to exist first: Instance and its list are set in that page's
            // constructor before it builds these pages.
            CommandCoinTabbedPage.Instance.listViewPages.Add(this);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await RefreshCoinList();
        }

        // Method used to Refresh the Observable Collection of Command Coins bound to this page
        public async Task RefreshCoinList()
        {
            var coinList = await CommandCoinLib.GetCoinsByCoinTypeAsync(coinType);

            // A new collection is assigned through the bindable property so bindings see the whole
            // new list; reloading on every OnAppearing shows edits and deletions made on the
            // details page once it pops.
            CoinList = new ObservableCollection<CommandCoin>(coinList);
        }

        public ObservableCollection<CommandCoin> CoinList
        {
            get { return (ObservableCollection<CommandCoin>)GetValue(CoinListProperty); }
            set { SetValue(CoinListProperty, value); }
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The handler does nothing when the selection is null.
            if (e.SelectedItem == null)
            {
                return;
            }

            await Navigation.PushAsync(new CommandCoinDetailsPage((CommandCoin)e.SelectedItem));
        }
    }
}
