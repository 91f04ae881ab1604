/*
 * Lists the configurations that can be booted and lets the user boot one or go install more. The
 * constructor fills the list from the configurations it is given, and OnAppearing reloads it from
 * AppConfigurationLib each time the page shows, so configurations installed on the download page
 * appear on return. RefreshConfigurationList switches between the empty prompt and the list.
 * Selecting an item shows a loading page, boots that configuration, then loads either the main
 * interface or the tutorial.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages {
    [Obsolete("This page is based on the notion that there is no default configuration for WELRODEX app to load into. This is no longer in scope to the app.")]
    public partial class ConfigurationSelectionPage : BackgroundImagePage {
        /// <summary>
        /// Starts with an empty list, so the install prompt shows until OnAppearing loads the
        /// bootable configurations.
        /// </summary>
        public ConfigurationSelectionPage() : this(new List<AppConfiguration>()) { }
        public ConfigurationSelectionPage(List<AppConfiguration> configurations, bool enableBackButton = false) {
            InitializeComponent();
            SetUpNavBar(enableBackButton);

            BindingContext = this;
            Title = ApplicationSettings.MCMConfigurationLabel.ToTitleCase() + " Selection";
            EmptyLayoutLabel.Text = "To use this app you must install at least one " + ApplicationSettings.MCMConfigurationLabel + ".";
            EmptyLayoutButton.Text = "Install " + ApplicationSettings.MCMConfigurationLabel.ToTitleCase();
            RefreshConfigurationList(configurations);
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            RefreshConfigurationList(await AppConfigurationLib.GetAllBootableConfigurations());
        }

        /// <summary>
        /// Null or empty input only flips visibility, and ConfigurationList keeps its previous
        /// items hidden behind the empty layout.
        /// </summary>
        private void RefreshConfigurationList(List<AppConfiguration> confList) {
            bool noData = (confList == null || confList.Count() <= 0);
            if (!noData) {
                ConfigurationList = new ObservableCollection<AppConfiguration>(confList);
            }

            EmptyLayout.IsVisible = noData;
            ListviewLayout.IsVisible = !noData;
        }

        public void SetUpNavBar(bool enableBackButton) {
            NavigationPage.SetHasBackButton(this, enableBackButton);
            NavigationPage.SetHasNavigationBar(this, true);
        }

        protected async void OnAddTap(object sender, EventArgs e) {
            // Hands this page to the download page along with the selectable configurations.
            ConfigurationDownloadSelectionPage downloadPage = new ConfigurationDownloadSelectionPage(await AppConfigurationLib.GetAllSelectableConfigurations(), this);
            await Navigation.PushAsync(downloadPage);
        }

        public ObservableCollection<AppConfiguration> ConfigurationList {
            get { return (ObservableCollection<AppConfiguration>)GetValue(ConfigurationListProperty); }
            set { SetValue(ConfigurationListProperty, value); }
        }
        public static readonly BindableProperty ConfigurationListProperty =
           BindableProperty.Create("ConfigurationList", typeof(ObservableCollection<AppConfiguration>), typeof(ConfigurationSelectionPage), new ObservableCollection<AppConfiguration>(), BindingMode.OneWay);

        protected async void OnConfigurationSelected(object sender, SelectedItemChangedEventArgs e) {
            // Clearing SelectedItem below raises this event again with null, and this check
            // ignores that second call.
            if (e.SelectedItem == null) { return; }
            AppConfiguration ac = (AppConfiguration)e.SelectedItem;
            ((ListView)sender).SelectedItem = null;
            App.LoadFullLoadingPage();
            
            await ac.Boot();

            Page nextPage;
            // Goes to the main interface when the tutorial has been seen once or tutorials are
            // disabled, otherwise to the tutorial, which is set to open the main view when it
            // closes.
            if (UserSettings.TutorialViewedOnce || !ApplicationSettings.EnableTutorials) {
                if (ApplicationSettings.UseXamarinFormsInterface) {
                    // Returns early because this path shows the page through LoadCompletePage
                    // instead of the LoadPage call at the end.
                    App.LoadCompletePage(await App.GetMainInterfacePage(), false);
                    return;
                }
                nextPage = new MainInterfacePage();
            } else {
                // Load first time tutorial page
                nextPage = new TutorialPage() {loadsMainViewOnExit = true};
            }

            App.LoadPage(nextPage);
        }
    }
}
