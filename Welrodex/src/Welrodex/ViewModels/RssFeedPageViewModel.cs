/*
 * Turns a syndication feed into a bindable list of items for a page and opens a tapped item's link
 * in the browser. The Appearing command subscribes to connectivity changes, builds the grid
 * columns and loads the feed, and Disappearing removes that subscription. Initialize does the
 * loading for both Appearing and Refresh. It checks the connection, reads the feed at FeedLink and
 * maps each entry into an RssItem. It then replaces RssItems with the new list.
 */
using System.Collections.ObjectModel;
using System.ServiceModel.Syndication;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Networking;
using System.Xml;

namespace Welrodex.ViewModels;

public sealed partial class RssFeedPageViewModel : ViewModelBase
{

    /// <summary>
    /// Shows the connectivity alert whenever a command or load finds no connection.
    /// </summary>
    private readonly IAlertService _alertService;

    private readonly IConnectivityService _connectivityService;

    private readonly ILogger<RssFeedPageViewModel> _logger;

    private readonly IShareService _shareService;

    #region Bindable Properties

    [ObservableProperty]
    private bool _isRefreshing;

    [ObservableProperty]
    private bool _showFeedImages;

    /// <summary>
    /// Column layout for each item's inner grid, rebuilt on every Appearing by SetInnerGrid.
    /// </summary>
    [ObservableProperty]
    private ColumnDefinitionCollection _innerGridColumnDefinitionCollection;

    [ObservableProperty]
    private string _feedLink;

    [ObservableProperty]
    private ObservableCollection<RssItem> _rssItems;

    [ObservableProperty]
    private string _contentPageTitle;

    #endregion

    #region Constructor

    public RssFeedPageViewModel(
        IAlertService alertService,
        IConnectivityService connectivityService,
        ILogger<RssFeedPageViewModel> logger,
        IShareService shareService
    )
    {
        _alertService = alertService;
        _connectivityService = connectivityService;
        _logger = logger;
        _shareService = shareService;
        _rssItems = new ObservableCollection<RssItem>();

    }

    #endregion

    #region Methods

    /// <summary>
    /// The lazy match removes each tag on its own, so "&lt;p&gt;Hi
    /// &lt;b&gt;there&lt;/b&gt;&lt;/p&gt;" becomes "Hi there" while the text between tags is kept.
    /// </summary>
    [GeneratedRegex(@"<.*?>")]
    private static partial Regex HtmlRegexReplace();

    /// <summary>
    /// With images shown the grid gets a 100-unit picture column followed by a star column for
    /// text; without images only the star column is added. The collection must be emptied or
    /// replaced before each call, or columns pile up.
    /// </summary>
    private void SetInnerGrid()
    {
        var first = new ColumnDefinition { Width = 100 };
        var second = new ColumnDefinition { Width = GridLength.Star };

        if (ShowFeedImages)
        {
            InnerGridColumnDefinitionCollection?.Add(first);
        }

        InnerGridColumnDefinitionCollection?.Add(second);
    }

    /// <summary>
    /// Any exception is logged and swallowed, so callers such as Refresh always continue after the
    /// await.
    /// </summary>
    private async Task Initialize()
    {
        try
        {
            if (!_connectivityService.IsConnected)
            {
                await _alertService.DisplayConnectivityAlertAsync();
                return;
            }

            if (FeedLink == null)
            {
                return;
            }

            // A new collection replaces the old one, so a refresh shows only the freshly loaded
            // items instead of appending to what was listed.
            RssItems = new ObservableCollection<RssItem>();
            _logger.LogInformation("Processing RSS from {FeedSource}", FeedLink);

            using var reader = XmlReader.Create(FeedLink);
            var feed = SyndicationFeed.Load(reader);
            reader.Close();

            // A title already set by the page wins; the feed's own title only fills an empty one.
            if (string.IsNullOrEmpty(ContentPageTitle) && feed.Title != null)
            {
                ContentPageTitle = feed.Title.Text;
            }

            foreach (var item in feed.Items)
            {
                var rssItem = new RssItem();

                // The author is taken from any extension element whose local name is "creator",
                // whatever its namespace.
                foreach (var element in item.ElementExtensions)
                {
                    if (element.GetObject<System.Xml.Linq.XElement>().Name.LocalName == "creator")
                    {
                        rssItem.Authors = element.GetObject<System.Xml.Linq.XElement>().Value;
                    }
                }

                if (item.Categories.Count > 0)
                {
                    foreach (var category in item.Categories)
                    {
                        rssItem.Categories = category.Name;
                    }
                }

                if (item.Contributors.Count > 0)
                {
                    foreach (var contributor in item.Contributors)
                    {
                        rssItem.Contributors = contributor.Name;
                    }
                }

                if (item.Copyright != null)
                {
                    rssItem.Copyright = item.Copyright.Text;
                }

                if (item.Links.Count > 0)
                {
                    rssItem.Links = item.Links.FirstOrDefault()?.Uri;
                }

                if (!string.IsNullOrEmpty(item.PublishDate.Date.ToShortDateString()))
                {
                    rssItem.PublishDate = item.PublishDate.Date.ToShortDateString();
                }

                if (item.Summary != null)
                {
                    // Tags are stripped so the summary binds as plain text.
                    rssItem.Summary = HtmlRegexReplace()
                        .Replace(
                            item.Summary.Text,
                            string.Empty
                        );
                }

                if (item.Title != null)
                {
                    rssItem.Title = item.Title.Text;
                }

                if (ShowFeedImages)
                {
                    // The first link marked as an enclosure supplies the picture and ends the
                    // scan. Any other link before it leaves HasImage false.
                    foreach (var link in item.Links)
                    {
                        if (link.RelationshipType == "enclosure")
                        {
                            rssItem.HasImage = true;
                            rssItem.ImageSource = link.Uri.ToString();
                            break;
                        }
                        else
                        {
                            rssItem.HasImage = false;
                        }
                    }
                }

                RssItems.Add(rssItem);
            }

        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {exception}", ex.Message);
        }

    }

    #endregion

    #region Commands

    /// <summary>
    /// The link is opened through its AbsoluteUri. Errors are logged and then rethrown to the
    /// command, unlike load errors.
    /// </summary>
    [RelayCommand]
    private async Task ItemTapped(RssItem target)
    {
        if (!_connectivityService.IsConnected)
        {
            await _alertService.DisplayConnectivityAlertAsync();
            return;
        }

        try
        {
            if (target.Links == null)
            {
                return;
            }

            await _shareService.LaunchBrowser(target.Links.AbsoluteUri);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Connectivity is checked before IsRefreshing is set, so a missing connection never shows the
    /// spinner. IsRefreshing is set back to false after the await because Initialize does not
    /// throw.
    /// </summary>
    [RelayCommand]
    private async Task Refresh()
    {
        if (!_connectivityService.IsConnected)
        {
            await _alertService.DisplayConnectivityAlertAsync();
            return;
        }

        IsRefreshing = true;
        await Initialize();
        IsRefreshing = false;
    }

    /// <summary>
    /// The handler is added on every appearance. It relies on Disappearing to remove it, or each
    /// return to the page would add another copy.
    /// </summary>
    [RelayCommand]
    private async Task Appearing()
    {
        _connectivityService.ConnectivityChanged += Connectivity_ConnectivityChanged;
        // A fresh collection here keeps SetInnerGrid from adding columns on top of those from an
        // earlier appearance.
        InnerGridColumnDefinitionCollection = new ColumnDefinitionCollection();
        SetInnerGrid();
        await Initialize();
    }

    [RelayCommand]
    private void Disappearing()
    {
        _connectivityService.ConnectivityChanged -= Connectivity_ConnectivityChanged;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Reads the service's current state rather than the event arguments, then shows the matching
    /// toast.
    /// </summary>
    private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        if (!_connectivityService.IsConnected)
        {
            _connectivityService.ServeDisconnectedToast();
        }
        else
        {
            _connectivityService.ServeConnectedToast();
        }
    }

    #endregion
}
