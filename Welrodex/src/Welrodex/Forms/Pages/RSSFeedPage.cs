/*
 * Reads an RSS document, keeps its first channel in the bindable RSSChannelList, and opens an
 * item's link when the item is tapped. A stream is parsed straight away in the constructor. A
 * link, or an RSSFeed's link, is downloaded and parsed on the first appearance after construction.
 * Any error from either path is stored as a message and shown once, in an alert, the next time the
 * page appears. The _initialized flag stops a feed that parsed successfully from being downloaded
 * again on later appearances.
 */
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using System;
using System.IO;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class RSSFeedPage : BackgroundImagePage
    {
        #region Fields

        public static readonly BindableProperty RSSChannelListProperty = BindableProperty.Create("RSSChannelList", typeof(RSSItemCollection),
            typeof(RSSFeedPage), null, BindingMode.OneWay, null);

        /// <summary>
        /// Holds the error text to show on the next appearance; it is emptied once the alert has
        /// been shown.
        /// </summary>
        private string _constructorError;
        /// <summary>
        /// Set only after a feed parses, so a failed download is tried again on the next
        /// appearance.
        /// </summary>
        private bool _initialized;

        private string _feedLink;

        #endregion

        #region Constructors

        public RSSFeedPage()
        {
            InitializeComponent();
        }

        public RSSFeedPage(Stream feedStream) : this()
        {
            if (feedStream == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                // A constructor cannot show an alert, so the exception message is stored for
                // OnAppearing to display.
                CreateRSSList(feedStream);
            }
            catch (Exception ex)
            {
                _constructorError = ex.Message;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// A null feed throws when RSSFeedLink is read, before any constructor body runs.
        /// </summary>
        public RSSFeedPage(RSSFeed feed) : this(feed.RSSFeedLink)
        {

        }

        public RSSFeedPage(string feed) : this()
        {
            _feedLink = feed;
        }

        #endregion

        #region Overridden Methods

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Pages built from a stream leave _feedLink null, so they never download here.
            if (!_initialized &&
                 !string.IsNullOrEmpty(_feedLink))
            {
                IsLoading = true;

                try
                {
                    using (var feedStream = await RESTService.ExecuteModifiedGetForStreamResults(new Uri(_feedLink)))
                    {
                        CreateRSSList(feedStream);
                    }
                }
                catch (Exception)
                {
                    // Any download or parse failure is shown with this fixed text instead of the
                    // exception's own message.
                    _constructorError = "There was an error returning data from the RSS feed, please try again later";
                }
                finally
                {
                    IsLoading = false;
                }
            }

            // Display a constructor error if there is one.
            if (!string.IsNullOrEmpty(_constructorError))
            {
                await DisplayAlert("Error", _constructorError, "Ok");
                _constructorError = String.Empty;
            }
        }

        #endregion

        #region Private Methods

        private void CreateRSSList(Stream rssStream)
        {
            IsLoading = true;

            XmlSerializer ser = new XmlSerializer(typeof(RSS));

            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(rssStream))
            {
                var result = (RSS)ser.Deserialize(reader);

                // Only the first channel is used. An RSS document with no channels sets the list
                // to null.
                RSSChannelList = result.ChannelList.Count > 0 ? result.ChannelList[0] : null;
            }

            IsLoading = false;
            // Reached only when deserialisation does not throw.
            _initialized = true;
        }

        #endregion

        #region Event Handlers

        protected async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // don't do anything if we just de-selected the row
            if (e.SelectedItem == null)
            {
                return;
            }
            // do something with e.SelectedItem
            var listView = (ListView)sender;
            var linkItem = (RSSItem)listView.SelectedItem;
            listView.SelectedItem = null;

            try
            {
                // On Android, links always open in the external browser, whatever the settings
                // say.
                if (ApplicationSettings.LaunchAllWebLinksExternally ||
                    UserSettings.LaunchAllWebLinksExternally || 
                    WelrodexShared.IsAndroid)
                {
                    Device.OpenUri(new Uri(linkItem.link));
                }
                else
                {
                    var option = new NavigationWebViewPage(linkItem.link, true);
                    await Navigation.PushAsync(option);
                }
            }
            catch (Exception ex)
            {
                // Failures such as a link that cannot be parsed as a URI are reported here instead
                // of escaping the handler.
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        } 

        #endregion

        #region Properties

        public RSSItemCollection RSSChannelList
        {
            get { return (RSSItemCollection)GetValue(RSSChannelListProperty); }
            set { SetValue(RSSChannelListProperty, value); }
        }

        #endregion
    }
}
