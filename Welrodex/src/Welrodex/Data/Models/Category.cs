// A top level section of the content (a module of a course): its root links are the links whose parent it is.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews.RazorViews.Models;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// Stored as a SQLite row through its attributed properties, while every [Ignore] member lives
    /// only in memory; it also serves as an accordion row, a master navigation item and a content
    /// source for the app's lists and pages.
    /// </summary>
    public class Category : INotifyPropertyChanged, IAccordionItem, IReferenceMasterNavigationItem, IContentGenerator
    {
        /// <summary>
        /// The key also drives Equals and GetHashCode, and doubles as the link id under which
        /// content attached directly to the category is stored.
        /// </summary>
        [PrimaryKey]
        public Guid CategoryId { get; set; }
        public string CategoryTitle { get; set; }
        public int CategoryOrder { get; set; }
        public string CategoryImageUrl { get; set; }
        public string CategoryCommand { get; set; }
        public bool CategoryIsExpandable { get; set; }
        public bool CategoryHideGlobally { get; set; }
        public bool CategoryAutoLaunch { get; set; }
        public bool CategoryShowChildrenSubtitles { get; set; }
        public bool CategoryLockAfterCompletion { get; set; }

        /// <summary>
        /// Shared with every root link on each fetch, so icons set here carry down to the links
        /// this category shows.
        /// </summary>
        [Ignore]
        public IconSet IconSet { get; set; } = new IconSet();

        [Ignore]
        public Func<Xamarin.Forms.Page, Task> OnMasterNavigation { get; set; }

        [Ignore]
        public DataTemplate ExpandedContentListViewItemTemplate { get; set; }

        [Ignore]
        public bool IsExpanded { get; set; }

        [Ignore]
        public string ExpandedIconPath { get; set; }

        [Ignore]
        public string CollapsedIconPath { get; set; }

        [Ignore]
        public bool RecursiveContent { get; set; } = true;

        [Ignore]
        public ContentGeneratorSettingsOverride SettingsOverride { get; set; }

        /// <summary>
        /// NotSet works as a "not computed yet" marker that makes the ViewedStatus getter ask
        /// ViewedContentLib again.
        /// </summary>
        private ViewedContentStatus _viewedStatus = ViewedContentStatus.NotSet;

        public Guid Id => CategoryId;

        public string Title => CategoryTitle;

        public string FullCategoryImageUrl => WelrodexShared.RelativePathToFullPath(CategoryImageUrl);

        public List<Link> GetRootLinks()
        {
            // Each call reads the store afresh; IsLocked, GetSingleContent and GetFirstChildLink
            // all go through this, so every use repeats the query.
            var links = CategoryLib.GetRootLinks(this);
            links.ForEach(l => l.IconSet = IconSet);
            return links;
        }

        public async Task<List<Link>> GetRootLinksAsync()
        {
            var links = await CategoryLib.GetRootLinksAsync(this);
            links.ForEach(l => l.IconSet = IconSet);
            return links;
        }

        public List<Content> GetRootContent()
        {
            // Content hanging directly off the category is found by passing CategoryId where a
            // link id is expected.
            return ContentLib.GetContentByLinkId(CategoryId).ToList();
        }

        public async Task<List<Content>> GetRootContentAsync()
        {
            return await ContentLib.GetContentByLinkIdAsync(CategoryId);
        }

        public string SearchString => null;

        public bool ShowSearchBar => false;

        public bool ShowFavoritesButton => ApplicationSettings.EnableFavorites;

        public bool ShowDeleteButton => false;

        public bool CollapsableContent => ApplicationSettings.CollapsableContent;

        /// <summary>
        /// True only when the app is a learning course and viewed tracking is on; either setting
        /// off disables the sequential lock.
        /// </summary>
        public bool SequentialLock => ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse && ApplicationSettings.EnableViewedContentTracking;

        public string GroupTitle => CategoryTitle;

        public string GroupId => CategoryId.ToString();

        public Link GetFirstChildLink()
        {
            return GetRootLinks().FirstOrDefault();
        }

        public Content GetSingleContent()
        {
            var links = GetRootLinks();
            // Only an exactly single root link counts: with two links the result is null even if
            // the first one has single content.
            return links.Count == 1 ? links[0].SingleContent : null;
        }

        public async Task<Link> GetFirstChildContentLinkAsync()
        {
            var links = await GetRootLinksAsync();
            // No root links gives null; otherwise the first link is asked for its own single
            // content descendant.
            return links.Count > 0 ? await links[0].GetImmediateSingleContentDescendantAsync() : null;
        }

        public bool IsLocked
        {
            get
            {
                var links = GetRootLinks();
                // An empty category is not locked, because All over an empty list would otherwise
                // report true.
                return links.Count > 0 && links.All(l => l.LinkIsLocked);
            }
        }

        public string NavigationPreventionMessage => ApplicationSettings.DefaultNavigationPreventionMessage;

        public bool IsCompletionLocked => CategoryLockAfterCompletion && ViewedContentLib.CategoryIsComplete(this);

        public async Task<bool> CanNavigateSequentially()
        {
            // The first category has no predecessors, so All over the empty list lets it through.
            return (await GetPreviousCategoriesAsync()).All(c => ViewedContentLib.GetCategoryViewedStatus(c) == ViewedContentStatus.Complete);
        }

        public async Task<int> GetHoursUntilNavigationIsAvailable()
        {
            var hoursToLock = ApplicationSettings.HoursToLockCourseModules;
            // Only the category just before this one matters for the timed lock.
            var previous = (await GetPreviousCategoriesAsync()).LastOrDefault();
            if (hoursToLock <= 0 || previous == null)
                return 0;

            // A row with an empty LinkId and the complete flag marks that the previous category as
            // a whole was finished.
            var completion = await DataAccessAsync.Instance.Table<ViewedContent>()
                .Where(vc => vc.CategoryId == previous.CategoryId && vc.LinkId == Guid.Empty && vc.ViewedContentIsComplete)
                .FirstOrDefaultAsync();
            if (completion?.DateCompleted == null)
                return 0;

            // The subtraction against DateTime.UtcNow treats DateCompleted as UTC. Example: 24
            // lock hours, finished 10.5 hours ago, leaves 13.5 hours, which Math.Ceiling rounds up
            // to 14; once the window has passed the result is 0.
            var remaining = completion.DateCompleted.Value.AddHours(hoursToLock) - DateTime.UtcNow;
            return remaining > TimeSpan.Zero ? (int)Math.Ceiling(remaining.TotalHours) : 0;
        }

        public static string GetTimedLockNavigationPreventionMessage(int hoursUntilNavigation, string prefix = "This module is locked for", string suffix = "Please try again later.")
        {
            // Example: 1 gives "This module is locked for 1 more hour. Please try again later.",
            // any other count uses "hours".
            return $"{prefix} {hoursUntilNavigation} more {(hoursUntilNavigation == 1 ? "hour" : "hours")}. {suffix}";
        }

        private async Task<List<Category>> GetPreviousCategoriesAsync()
        {
            var categories = await CategoryLib.GetCategoriesAsync();
            // Order comes from CategoryLib.GetCategoriesAsync; an index of 0 (first) or -1 (not
            // found) both yield an empty list.
            var index = categories.FindIndex(c => c.CategoryId == CategoryId);
            return index > 0 ? categories.GetRange(0, index) : new List<Category>();
        }

        public async Task ResetViewedContent()
        {
            // Clears the category's tracking rows first, then walks the link tree, then drops the
            // cached status so the next read recomputes it; no PropertyChanged is raised, so bound
            // views update only after RefreshTrackingViewProperties.
            await ViewedContentLib.ClearAllByCategoryAsync(CategoryId);
            await ResetViewedContent(await GetRootLinksAsync());
            _viewedStatus = ViewedContentStatus.NotSet;
        }

        /// <summary>
        /// Depth first: each link's row is removed before its own child links are visited, down to
        /// links with no children.
        /// </summary>
        private static async Task ResetViewedContent(List<Link> links)
        {
            foreach (var link in links)
            {
                // The delete is issued from a fresh object that carries only the LinkId.
                await new ViewedContent { LinkId = link.LinkId }.DeleteAsync();
                await ResetViewedContent(await link.GetRootLinksAsync());
            }
        }

        [Ignore]
        public ViewedContentStatus ViewedStatus
        {
            get
            {
                // Lazily computed on first read and then reused until reset or set.
                if (_viewedStatus == ViewedContentStatus.NotSet)
                    _viewedStatus = ViewedContentLib.GetCategoryViewedStatus(this);
                return _viewedStatus;
            }
            set
            {
                // Setting stores the value and notifies bindings, bypassing the lazy lookup.
                _viewedStatus = value;
                OnPropertyChanged(nameof(ViewedStatus));
            }
        }

        public void RefreshTrackingViewProperties(bool reevaluate = true)
        {
            // With false the cached status is kept, but all three tracking properties still signal
            // a change so bindings re-read them.
            if (reevaluate)
                _viewedStatus = ViewedContentStatus.NotSet;

            OnPropertyChanged(nameof(ViewedStatus));
            OnPropertyChanged(nameof(ShouldShowViewedContentIcon));
            OnPropertyChanged(nameof(ViewedContentIconSource));
        }

        public bool ShouldShowViewedContentIcon => ApplicationSettings.EnableViewedContentTracking;

        public ImageSource ViewedContentIconSource
        {
            get
            {
                // Either lock wins over the viewed state, so a locked but completed category still
                // shows the lock icon.
                if (IsLocked || IsCompletionLocked)
                    return Link.ToImageSource(IconSet.LinkLockedIconImage);

                switch (ViewedStatus)
                {
                    case ViewedContentStatus.Complete:
                        return Link.ToImageSource(IconSet.LinkViewedCompleteIconImage);
                    case ViewedContentStatus.Viewed:
                        return Link.ToImageSource(IconSet.LinkViewedIncompleteIconImage);
                    default:
                        return Link.ToImageSource(IconSet.LinkNotViewedIconImage);
                }
            }
        }

        [Ignore]
        public bool IsFavorite { get; set; }

        public bool EnableFavorites => false;

        public ImageSource FavoritesIconSource => null;

        public TextAlignment TextAlignment => TextAlignment.Start;

        public LayoutOptions TextLayoutAlignment => LayoutOptions.Start;

        public bool ShouldShowSubtitle => false;

        public string DisplaySubtitle => string.Empty;

        public Thickness SubtitlePadding => new Thickness(0);

        public bool SecondaryImageIsVisible => HasIconImage;

        public ImageSource SecondaryIconSource => IconImageSource;

        public bool HasIconImage => !string.IsNullOrEmpty(CategoryImageUrl);

        public ImageSource IconImageSource => Link.ToImageSource(CategoryImageUrl);

        public bool HasActionImage => ActionImageSource != null;

        public ImageSource ActionImageSource => ActionIconSource;

        /// <summary>
        /// Expandable rows show the expanded or collapsed icon, using the per-category path when
        /// set and the icon set's image otherwise; other rows show the navigation icon.
        /// </summary>
        public ImageSource ActionIconSource => IsExpandable
            ? Link.ToImageSource(IsExpanded ? ExpandedIconPath ?? IconSet.LinkExpandedIconImage : CollapsedIconPath ?? IconSet.LinkCollapsedIconImage)
            : Link.ToImageSource(IconSet.CategoryNavigationIconImage);

        public bool AttentionImageIsVisible => IsExpandable;

        public ImageSource AttentionImageSource => ActionIconSource;

        public bool IsExpandable => CategoryIsExpandable;

        public Color SelectedBackgroundColor => DynamicStyles.ReferenceMasterCellContainerSelectedBackgroundColor;

        public async Task<View> GetExpandedContent(Accordion owner = null)
        {
            // Builds a new nested accordion each time, filled with the current root links and
            // rendered with this category's item template.
            return new Accordion
            {
                ItemTemplate = ExpandedContentListViewItemTemplate,
                ItemsSource = await GetRootLinksAsync()
            };
        }

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation)
        {
            // Forwards with no calling page.
            await OnClick(onNavigation, null);
        }

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Xamarin.Forms.Page callingPage)
        {
            var links = await GetRootLinksAsync();
            // Clicking is handed to the first root link when a command is set, or when auto launch
            // is on and there is exactly one root link with single content; with no links it
            // always falls through to the list page.
            if (links.Count > 0 && (!string.IsNullOrEmpty(CategoryCommand) || (CategoryAutoLaunch && GetSingleContent() != null)))
            {
                // The link gets this category's master navigation handler so its navigation
                // reaches the same master view.
                links[0].OnMasterNavigation = OnMasterNavigation;
                await links[0].OnClick(onNavigation, callingPage);
                return;
            }

            // Otherwise a list page of all root links is pushed, titled with the category and
            // passing along the subtitle setting.
            await onNavigation(new LinkListPage(links, CategoryShowChildrenSubtitles)
            {
                Title = CategoryTitle,
                OnMasterNavigation = OnMasterNavigation
            });
        }

        public override bool Equals(object obj)
        {
            // Two instances loaded separately compare equal when their ids match, and GetHashCode
            // uses the same id to stay consistent.
            return obj is Category category && category.CategoryId == CategoryId;
        }

        public override int GetHashCode()
        {
            return CategoryId.GetHashCode();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Raised only when a listener is attached; nothing happens without subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
