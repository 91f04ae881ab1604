// A navigation entry of the content tree: its parent is a category or another link, its children are links or contents.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SQLite;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A stored link row that also acts as a bindable list item. It caches its child lists,
    /// favorite flag and viewed status in memory, and raises PropertyChanged when the derived
    /// display values should be read again.
    /// </summary>
    public class Link : INotifyPropertyChanged, IAccordionItem, IWelrodexNavigationItem
    {
        /// <summary>
        /// The key that Equals and GetHashCode compare, and that child links and contents use to
        /// point at this link.
        /// </summary>
        [PrimaryKey]
        public Guid LinkId { get; set; }
        public string LinkText { get; set; }
        /// <summary>
        /// Holds either a category's id or another link's id. GetParentCategoryAsync and the
        /// sibling walk try the category lookup and the link lookup and use whichever matches.
        /// </summary>
        public Guid LinkParentId { get; set; }
        public int LinkOrder { get; set; }
        public string LinkSubtitle { get; set; }
        public string LinkSecondaryIconImage { get; set; }
        public string LinkActionIconImage { get; set; }
        public string LinkNavigationPreventionMessage { get; set; }
        public string LinkNavigationConfirmMessage { get; set; }
        public bool LinkIsHidden { get; set; }
        /// <summary>
        /// Only takes effect when the link actually has child links; see IsExpandable.
        /// </summary>
        public bool LinkIsExpandable { get; set; }
        public bool LinkIsLocked { get; set; }
        public bool LinkShowChildrenSubtitles { get; set; }
        public bool LinkDisableFavorites { get; set; }
        public bool LinkExcludeFromSearchResults { get; set; }
        public bool LinkHideNavigationControls { get; set; }
        public bool LinkCenterText { get; set; }
        /// <summary>
        /// A hex color string. When it is empty, the dynamic style's selected color is used
        /// instead.
        /// </summary>
        public string LinkSelectedBackgroundColor { get; set; }
        public string LinkExtendedAccordionListStyle { get; set; }

        /// <summary>
        /// Passed to both the child-link query and the child-content query, so it narrows both
        /// lists.
        /// </summary>
        [Ignore]
        public string ChildFilterQuery { get; set; }

        [Ignore]
        public bool ShowSubtitle { get; set; }

        [Ignore]
        public bool PreventCenterAlignment { get; set; }

        /// <summary>
        /// Each child link returned by GetRootLinks or GetRootLinksAsync is given this same IconSet
        /// instance, so a subtree shares one set of icons.
        /// </summary>
        [Ignore, XmlIgnore]
        public IconSet IconSet { get; set; } = new IconSet();

        /// <summary>
        /// Handed to the LinkListPage that OnClick opens.
        /// </summary>
        [Ignore, XmlIgnore]
        public Func<Xamarin.Forms.Page, Task> OnMasterNavigation { get; set; }

        [Ignore, XmlIgnore]
        public DataTemplate ExpandedContentListViewItemTemplate { get; set; }

        [Ignore, XmlIgnore]
        public bool IsExpanded { get; set; }

        [Ignore, XmlIgnore]
        public string ExpandedIconPath { get; set; }

        [Ignore, XmlIgnore]
        public string CollapsedIconPath { get; set; }

        /// <summary>
        /// Null until first read or BuildCache; after that it is reused and not queried again.
        /// </summary>
        private List<Content> _rootContent;
        private List<Link> _rootLinks;
        /// <summary>
        /// Null means "not yet looked up". IsFavorite fills it on its first read.
        /// </summary>
        private bool? _isFavorite;
        /// <summary>
        /// NotSet means the status must be read from ViewedContentLib on the next ViewedStatus
        /// read.
        /// </summary>
        private ViewedContentStatus _viewedStatus = ViewedContentStatus.NotSet;

        public Guid Id => LinkId;

        public string Title => LinkText;

        public string NavigationPreventionMessage => LinkNavigationPreventionMessage;

        public bool IsLocked => LinkIsLocked;

        /// <summary>
        /// Queries the child links fresh each time and does not update the cached list.
        /// </summary>
        public List<Link> GetRootLinks()
        {
            var links = LinkLib.GetChildrenLinks(this, ChildFilterQuery).ToList();
            links.ForEach(l => l.IconSet = IconSet);
            return links;
        }

        public async Task<List<Link>> GetRootLinksAsync()
        {
            var links = await LinkLib.GetChildrenLinksAsync(this, ChildFilterQuery);
            links.ForEach(l => l.IconSet = IconSet);
            return links;
        }

        public List<Content> GetRootContent()
        {
            return ContentLib.GetContentByLinkId(LinkId, ChildFilterQuery).ToList();
        }

        public async Task<List<Content>> GetRootContentAsync()
        {
            return await ContentLib.GetContentByLinkIdAsync(LinkId, ChildFilterQuery);
        }

        /// <summary>
        /// Loads both child lists now and clears the favorite and viewed caches, so those two are
        /// queried again on their next read.
        /// </summary>
        public void BuildCache()
        {
            _rootLinks = GetRootLinks();
            _rootContent = GetRootContent();
            _isFavorite = null;
            _viewedStatus = ViewedContentStatus.NotSet;
        }

        /// <summary>
        /// Fills the cache on first use. After that, only BuildCache refreshes it.
        /// </summary>
        private List<Link> CachedRootLinks => _rootLinks ?? (_rootLinks = GetRootLinks());

        private List<Content> CachedRootContent => _rootContent ?? (_rootContent = GetRootContent());

        /// <summary>
        /// A link counts as a leaf only when it has no child links and exactly one content. For
        /// example, 0 links and 2 contents gives null.
        /// </summary>
        public Content SingleContent => CachedRootLinks.Count == 0 && CachedRootContent.Count == 1 ? CachedRootContent[0] : null;

        /// <summary>
        /// Same test as SingleContent, but it queries the database fresh instead of using the
        /// cache. The content query is skipped when child links exist.
        /// </summary>
        public async Task<bool> HasSingleContentAsync()
        {
            return (await GetRootLinksAsync()).Count == 0 && (await GetRootContentAsync()).Count == 1;
        }

        /// <summary>
        /// Returns false when the link is not a single-content leaf.
        /// </summary>
        public bool BlockViewedTracking()
        {
            return SingleContent?.ContentBlockViewedTracking ?? false;
        }

        public bool BlocksViewedTracking => BlockViewedTracking();

        /// <summary>
        /// Climbs the parent chain: it first checks whether the parent id is a category, then
        /// whether it is a link. It gives null when the parent id matches neither.
        /// </summary>
        public async Task<Category> GetParentCategoryAsync()
        {
            var category = await CategoryLib.GetCategoryAsync(LinkParentId);
            if (category != null)
                return category;

            var parent = await LinkLib.GetLinkAsync(LinkParentId);
            return parent == null ? null : await parent.GetParentCategoryAsync();
        }

        /// <summary>
        /// Finds the next (younger) or previous (older) link in reading order. It tries the same
        /// parent first, then climbs to the parent's own neighbor, and at the top level moves on to
        /// the neighboring categories.
        /// </summary>
        private Link GetSiblingConsideringCategories(bool younger)
        {
            var parentLink = LinkLib.GetLink(LinkParentId);
            // The category is looked up only when the parent is not a link.
            var category = parentLink == null ? CategoryLib.GetCategory(LinkParentId) : null;
            var siblings = parentLink != null ? LinkLib.GetChildrenLinks(parentLink).ToList()
                : category != null ? CategoryLib.GetRootLinks(category) : new List<Link>();

            // With siblings A, B, C and this link being B, younger gives index 2 (C) and older
            // gives index 0 (A).
            var index = siblings.FindIndex(l => l.LinkId == LinkId) + (younger ? 1 : -1);
            if (index >= 0 && index < siblings.Count)
                return siblings[index];

            // When this link is at the end of its siblings, the result is the parent link's
            // neighbor itself, not one of that neighbor's descendants.
            if (parentLink != null)
                return parentLink.GetSiblingConsideringCategories(younger);

            if (category == null)
                return null;

            var categories = CategoryLib.GetCategories();
            var step = younger ? 1 : -1;
            // Skips categories that have no root links. Going younger returns the first root link
            // found; going older returns the last one.
            for (var i = categories.FindIndex(c => c.CategoryId == category.CategoryId) + step; i >= 0 && i < categories.Count; i += step)
            {
                var rootLinks = CategoryLib.GetRootLinks(categories[i]);
                if (rootLinks.Count > 0)
                    return younger ? rootLinks[0] : rootLinks[rootLinks.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Runs the synchronous database walk on the thread pool.
        /// </summary>
        public async Task<Link> GetYoungerSiblingAsync() => await Task.Run(() => GetSiblingConsideringCategories(true));

        public async Task<Link> GetOlderSiblingAsync() => await Task.Run(() => GetSiblingConsideringCategories(false));

        /// <summary>
        /// Each read of these two properties runs the whole walk synchronously.
        /// </summary>
        public bool HasYoungerSibling => GetSiblingConsideringCategories(true) != null;

        public bool HasOlderSibling => GetSiblingConsideringCategories(false) != null;

        /// <summary>
        /// Goes down through first children until it reaches a single-content link. It gives null
        /// if it hits a link that has no child links and is not single-content.
        /// </summary>
        public async Task<Link> GetImmediateSingleContentDescendantAsync()
        {
            if (await HasSingleContentAsync())
                return this;

            var children = await GetRootLinksAsync();
            return children.Count > 0 ? await children[0].GetImmediateSingleContentDescendantAsync() : null;
        }

        /// <summary>
        /// Mirrors GetImmediateSingleContentDescendantAsync, but follows the last child at each
        /// level.
        /// </summary>
        public async Task<Link> GetLastSingleContentDescendantAsync()
        {
            if (await HasSingleContentAsync())
                return this;

            var children = await GetRootLinksAsync();
            return children.Count > 0 ? await children[children.Count - 1].GetLastSingleContentDescendantAsync() : null;
        }

        public async Task<Link> GetFirstChildContentLinkAsync() => await GetImmediateSingleContentDescendantAsync();

        /// <summary>
        /// Depth-first search that skips child subtrees already marked Complete. A single-content
        /// link returns itself whatever its own status.
        /// </summary>
        public async Task<Link> GetFirstUnviewedChildAsync()
        {
            if (await HasSingleContentAsync())
                return this;

            foreach (var child in await GetRootLinksAsync())
            {
                if (child.ViewedStatus == ViewedContentStatus.Complete)
                    continue;

                var unviewed = await child.GetFirstUnviewedChildAsync();
                if (unviewed != null)
                    return unviewed;
            }
            return null;
        }

        public async Task<Link> GetNextCategoryTopLinkAsync()
        {
            var category = await GetParentCategoryAsync();
            if (category == null)
                return null;

            var categories = await CategoryLib.GetCategoriesAsync();
            // The condition i > 0 means the loop never runs when the parent category is missing
            // from the list (FindIndex gives -1, plus 1 is 0), so the result is null.
            for (var i = categories.FindIndex(c => c.CategoryId == category.CategoryId) + 1; i > 0 && i < categories.Count; i++)
            {
                var rootLinks = await categories[i].GetRootLinksAsync();
                if (rootLinks.Count > 0)
                    return rootLinks[0];
            }
            return null;
        }

        /// <summary>
        /// Outside learning courses this always allows navigation. Inside one, the nearest older
        /// link that takes part in tracking must be Complete, and the parent category must also
        /// allow it.
        /// </summary>
        public async Task<bool> CanNavigateSequentially()
        {
            if (ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse)
                return true;

            var older = await GetOlderSiblingAsync();
            // Older links that block viewed tracking are skipped. The walk can cross into the
            // previous category.
            while (older != null && older.BlockViewedTracking())
                older = await older.GetOlderSiblingAsync();

            if (older != null && older.ViewedStatus != ViewedContentStatus.Complete)
                return false;

            var category = await GetParentCategoryAsync();
            return category == null || await category.CanNavigateSequentially();
        }

        /// <summary>
        /// Gives 0 when there is no parent category.
        /// </summary>
        public async Task<int> GetHoursUntilNavigationIsAvailable()
        {
            var category = await GetParentCategoryAsync();
            return category == null ? 0 : await category.GetHoursUntilNavigationIsAvailable();
        }

        /// <summary>
        /// Read lazily from ViewedContentLib. The setter only changes the in-memory value and
        /// raises the event; SetViewedStatus is what stores a status.
        /// </summary>
        [Ignore, XmlIgnore]
        public ViewedContentStatus ViewedStatus
        {
            get
            {
                if (_viewedStatus == ViewedContentStatus.NotSet)
                    _viewedStatus = ViewedContentLib.GetLinkViewedStatus(this);
                return _viewedStatus;
            }
            set
            {
                _viewedStatus = value;
                OnPropertyChanged(nameof(ViewedStatus));
            }
        }

        /// <summary>
        /// Stores the status as a ViewedContent row for this link. NotViewed deletes the row;
        /// Viewed and Complete add or update it, and only Complete sets ViewedContentIsComplete.
        /// </summary>
        public async Task SetViewedStatus(ViewedContentStatus status)
        {
            var viewedContent = new ViewedContent
            {
                LinkId = LinkId,
                ViewedContentIsComplete = status == ViewedContentStatus.Complete,
                DateCompleted = DateTime.UtcNow
            };

            if (status == ViewedContentStatus.NotViewed)
                await viewedContent.DeleteAsync();
            else
                await viewedContent.AddUpdateAsync();

            // Runs after the row is written, so the completion checks for the ancestor links and
            // the category see the new state.
            await ViewedContentLib.BubbleCkeckLinkForCompletionAsync(this);
            await ViewedContentLib.CheckCategoryForCompletionAsync(await GetParentCategoryAsync(), Guid.Empty);

            _viewedStatus = status;
            // Passes false so the value just set is kept rather than queried again.
            RefreshTrackingViewProperties(false);
        }

        /// <summary>
        /// With reevaluate true, the next ViewedStatus read queries the stored status again. The
        /// icon properties are re-announced because they depend on it.
        /// </summary>
        public void RefreshTrackingViewProperties(bool reevaluate = true)
        {
            if (reevaluate)
                _viewedStatus = ViewedContentStatus.NotSet;

            OnPropertyChanged(nameof(ViewedStatus));
            OnPropertyChanged(nameof(ShouldShowViewedContentIcon));
            OnPropertyChanged(nameof(ViewedContentIconSource));
        }

        public bool ShouldShowViewedContentIcon => ApplicationSettings.EnableViewedContentTracking && !BlockViewedTracking();

        public ImageSource ViewedContentIconSource
        {
            get
            {
                // The locked icon takes priority over any viewed state.
                if (IsLocked)
                    return ToImageSource(IconSet.LinkLockedIconImage);

                switch (ViewedStatus)
                {
                    case ViewedContentStatus.Complete:
                        return ToImageSource(IconSet.LinkViewedCompleteIconImage);
                    case ViewedContentStatus.Viewed:
                        return ToImageSource(IconSet.LinkViewedIncompleteIconImage);
                    // Covers NotViewed and any other status value.
                    default:
                        return ToImageSource(IconSet.LinkNotViewedIconImage);
                }
            }
        }

        public bool EnableFavorites => ApplicationSettings.EnableFavorites && !LinkDisableFavorites;

        [Ignore, XmlIgnore]
        public bool IsFavorite
        {
            get
            {
                // Checked once against stored favorites for the current user, then cached until
                // ResetFavoriteBinding or BuildCache.
                if (_isFavorite == null)
                    _isFavorite = new Favorite { UserId = UserFavorites.Instance.UserId, LinkId = LinkId }.Exists();
                return _isFavorite.Value;
            }
            // Adds or deletes the stored favorite right away, then updates the cache.
            // FavoritesIconSource is announced as well, because it is derived from IsFavorite.
            set
            {
                var favorite = new Favorite { UserId = UserFavorites.Instance.UserId, LinkId = LinkId };
                if (value)
                    favorite.Add();
                else
                    favorite.Delete();

                _isFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
                OnPropertyChanged(nameof(FavoritesIconSource));
            }
        }

        public ImageSource FavoritesIconSource => ToImageSource(IsFavorite ? IconSet.LinkFavoriteActiveIconImage : IconSet.LinkFavoriteInactiveIconImage);

        /// <summary>
        /// Forces the next IsFavorite read to query storage again.
        /// </summary>
        public void ResetFavoriteBinding()
        {
            _isFavorite = null;
            OnPropertyChanged(nameof(IsFavorite));
            OnPropertyChanged(nameof(FavoritesIconSource));
        }

        /// <summary>
        /// Text is centered only when LinkCenterText is set and PreventCenterAlignment is not.
        /// </summary>
        public TextAlignment TextAlignment => LinkCenterText && !PreventCenterAlignment ? TextAlignment.Center : TextAlignment.Start;

        public LayoutOptions TextLayoutAlignment => LinkCenterText && !PreventCenterAlignment ? LayoutOptions.Center : LayoutOptions.Start;

        public bool ShouldShowSubtitle => ShowSubtitle && !string.IsNullOrEmpty(LinkSubtitle);

        public string DisplaySubtitle => LinkSubtitle;

        public Thickness SubtitlePadding => new Thickness(0);

        public bool SecondaryImageIsVisible => !string.IsNullOrEmpty(LinkSecondaryIconImage);

        public ImageSource SecondaryIconSource => ToImageSource(LinkSecondaryIconImage);

        /// <summary>
        /// Icon priority: an expandable link shows its expanded or collapsed icon (the override
        /// paths win over the IconSet). Next comes an explicit action icon, then the generic link
        /// icon for a non-leaf, and last the single content's own action icon.
        /// </summary>
        public ImageSource ActionIconSource
        {
            get
            {
                if (IsExpandable)
                    return ToImageSource(IsExpanded ? ExpandedIconPath ?? IconSet.LinkExpandedIconImage : CollapsedIconPath ?? IconSet.LinkCollapsedIconImage);

                if (!string.IsNullOrEmpty(LinkActionIconImage))
                    return ToImageSource(LinkActionIconImage);

                var content = SingleContent;
                if (content == null)
                    return ToImageSource(IconSet.LinkIconImage);

                // Gives the content this link's icons before its ActionIconPath is read.
                content.IconSet = IconSet;
                return ToImageSource(content.ActionIconPath);
            }
        }

        /// <summary>
        /// Uses the cached child links, so expansion needs at least one child link.
        /// </summary>
        public bool IsExpandable => LinkIsExpandable && CachedRootLinks.Count > 0;

        public Color SelectedBackgroundColor => string.IsNullOrEmpty(LinkSelectedBackgroundColor)
            ? DynamicStyles.ContentLinkCellContainerSelectedBackgroundColor
            : Color.FromHex(LinkSelectedBackgroundColor);

        /// <summary>
        /// Builds a nested accordion of the child links. It uses this link's own item template, or
        /// the owner's when that is null.
        /// </summary>
        public async Task<View> GetExpandedContent(Accordion owner = null)
        {
            return new Accordion
            {
                ItemTemplate = ExpandedContentListViewItemTemplate ?? owner?.ItemTemplate,
                ItemsSource = await GetRootLinksAsync()
            };
        }

        /// <summary>
        /// A null or empty path gives no image. Any other path is resolved to a full file path.
        /// </summary>
        internal static ImageSource ToImageSource(string path)
        {
            return string.IsNullOrEmpty(path) ? null : new FileImageSource { File = WelrodexShared.RelativePathToFullPath(path) };
        }

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation)
        {
            await OnClick(onNavigation, null);
        }

        /// <summary>
        /// A single-content leaf opens its content directly, titled with LinkText. On success, with
        /// tracking enabled and not blocked by the content, the link is marked Complete and the
        /// master page is told to refresh. Any other link opens a list page of its child links
        /// only; its contents are not listed.
        /// </summary>
        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Xamarin.Forms.Page callingPage)
        {
            var links = await GetRootLinksAsync();
            var contents = await GetRootContentAsync();

            if (links.Count == 0 && contents.Count == 1)
            {
                await contents[0].OnClick(onNavigation, LinkText, callingPage, async success =>
                {
                    if (success && ApplicationSettings.EnableViewedContentTracking && !contents[0].ContentBlockViewedTracking)
                    {
                        await SetViewedStatus(ViewedContentStatus.Complete);
                        LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh?.Invoke(this, null);
                    }
                });
                return;
            }

            await onNavigation(new LinkListPage(links, LinkShowChildrenSubtitles)
            {
                Title = LinkText,
                OnMasterNavigation = OnMasterNavigation
            });
        }

        /// <summary>
        /// Two instances loaded separately are equal when their LinkIds match. GetHashCode uses the
        /// same key, so hashing stays consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Link link && link.LinkId == LinkId;
        }

        public override int GetHashCode()
        {
            return LinkId.GetHashCode();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
