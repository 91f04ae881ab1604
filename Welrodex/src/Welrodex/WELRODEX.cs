/*
 * Shared framework pieces. Two ObservableCollection subclasses give bindable groupings.
 * VanillaFunctionality is an ICustomFunctionality whose hooks do nothing and return null, false, 0
 * or an empty array, so an app subclass overrides only the hooks it needs. Its ParseAdditionalData
 * overloads all funnel into one virtual method. The rest are feature identifier strings and
 * extension methods: a colour tween built on Animate, a name lookup through a page's internal
 * children, an in-place collection sort, and Thickness addition.
 */
using WELRODEX.Abstractions;
using WELRODEX.Constants;
using WELRODEX.Data;
using WELRODEX.Data.Models;
using WELRODEX.Extensions;
using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX
{
    #region GlossaryEntryGroup
    /// <summary>
    /// As an ObservableCollection, the group raises change notifications when entries are added or
    /// removed. Letter labels the whole group.
    /// </summary>
    public class GlossaryEntryGroup : ObservableCollection<GlossaryEntry>
    {
        public string Letter { get; set; }
        public GlossaryEntryGroup() : base() { }
        public GlossaryEntryGroup(IEnumerable<GlossaryEntry> collection) : base(collection) { }
    }
    #endregion

    public class SingularViewModel : ObservableCollection<AppConfiguration>
    {
        public SingularViewModel() : base() { }
        /// <summary>
        /// Copies only the items of the first group. An empty groupViewModel leaves this collection
        /// empty, and any later groups are ignored.
        /// </summary>
        public SingularViewModel(GroupViewModel groupViewModel) : base()
        {
            if (groupViewModel.Count > 0)
            {
                foreach (var item in groupViewModel[0])
                {
                    this.Add(item);
                }
            }
        }
    }

    public class VanillaFunctionality : ICustomFunctionality
    {
        #region ICustomFunctionality Implementation
        public virtual System.Type[] AdditionalDatabaseTypes
        {
            get
            {
                // An empty array rather than null, so callers can enumerate it without a check.
                return new Type[] { };
            }
        }

        public virtual List<ToolbarItem> GetAdditionalBGIPageToolbarItems(Page ownerPage)
        {
            return null;
        }

        public virtual async Task<Page> GetMainInterfacePage()
        {
            return null;
        }

        public virtual async Task<MapPage> GetMapPage(Map map, List<MapLocationList> locations, MapLocation startingLocation)
        {
            return null;
        }

        public virtual List<KeyValuePair<string, Style>> ParseAdditionalStyles(JContainer styles, JContainer constants)
        {
            return null;
        }

        public virtual async Task PreInstallationProcedure(AppConfiguration configuration) { }

        public virtual async Task PreInstallationProcedure(string configurationSourcePath) { }

        /// <summary>
        /// False reports that the role click was not handled here.
        /// </summary>
        public virtual async Task<bool> RoleOnClick(Role role, Func<ContentPage, Task> onNavigation, string titleOverride, Page callingPage)
        {
            return false;
        }

        public virtual ImageSource GetBackgroundImagePagesSource(double width, double height)
        {
            return null;
        }

        /// <summary>
        /// Provides a way for custom handling of web view loop requests. Return values:
        /// 1 to disable the trapping of the request.
        /// 2 to take no action because the url has been handled
        /// 0 otherwise
        /// </summary>
        public virtual async Task<int> InterceptClientRequest(string strUrl, IWelrodexWebView callingWebView = null)
        {
            // Zero is the "otherwise" case in the summary, so by default no request is claimed.
            return 0;
        }

        /// <summary>
        /// Invoked to allow the app to handle the Welrodex Command (As Of Welrodex 1.1.6.0).
        /// If this method returns a non-zero integer OnWelrodexCommand will not be called.
        /// </summary>
        public virtual async Task<int> OnWELRODEXCommand(string command, Func<Page, Task> onNavigation, string titleOverride, Page callingPage)
        {
            // Zero lets the framework's own command handling run.
            return 0;
        }

        /// <summary>
        /// Resolves the assets folder and the initial database location from the configuration,
        /// then forwards them to the string overload.
        /// </summary>
        public async Task ParseAdditionalData(AppConfiguration configuration)
        {
            string configurationPath = configuration.AssetsFolderLocation;
            string databasePath = await configuration.GetInitialDatabaseLocation(false);
            
            await ParseAdditionalData(configurationPath, databasePath);
        }

        public async Task ParseAdditionalData(AppConfiguration configuration, Action<int> onPercentUpdate)
        {
            string configurationPath = configuration.AssetsFolderLocation;
            string databasePath = await configuration.GetInitialDatabaseLocation(false);
            await ParseAdditionalData(configurationPath, databasePath, onPercentUpdate);
        }

        public async Task ParseAdditionalData(string configurationSourcePath)
        {
            await this.ParseAdditionalData(configurationSourcePath, string.Empty);
        }

        public async Task ParseAdditionalData(string configurationSourcePath, string databasePath)
        {
            // Supplies a progress callback that ignores every percentage. All overloads therefore
            // end in the three-argument method, and overriding that one method covers every entry
            // point.
            await this.ParseAdditionalData(configurationSourcePath, databasePath, (p) => { });
        }

        public virtual async Task ParseAdditionalData(string configurationSourcePath, string databasePath, Action<int> onPercentUpdate)
        {

        }
        #endregion
    }
}

namespace WELRODEX.Constants
{
    public static class FrameworkFunctionalityId
    {
        public static readonly string Reminders = "Reminders";
        public static readonly string EMCMS = "EMCMS";
        public static readonly string ManageCache = "ManageCache";
        public static readonly string Disclaimer = "Disclaimer";
        public static readonly string PrivacyPolicy = "PrivacyPolicy";
        public static readonly string RoleSelection = "RoleSelection";
        public static readonly string CourseCompletion = "CourseCompletion";
        public static readonly string Feedback = "Feedback";
    }
}

namespace WELRODEX.Extensions
{
    public static class VisualElementExtensions
    {
        /// <summary>
        /// Each channel is interpolated linearly by the animation progress t. Going from red
        /// (1,0,0,1) to blue (0,0,1,1), t = 0.25 gives (0.75,0,0.25,1). The colour is never applied
        /// here, so callback must assign it.
        /// </summary>
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            Func<double, Color> transform = (t) =>
                Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R),
                               fromColor.G + t * (toColor.G - fromColor.G),
                               fromColor.B + t * (toColor.B - fromColor.B),
                               fromColor.A + t * (toColor.A - fromColor.A));
            return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
        }

        /// <summary>
        /// Aborts the animation registered under the name ColorTo uses, which completes its
        /// awaiting task with true.
        /// </summary>
        public static void CancelAnimation(this VisualElement self)
        {
            self.AbortAnimation("ColorTo");
        }

        static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
        {
            easing = easing ?? Easing.Linear;
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Draws a frame every 16 ms over length milliseconds. The finish callback's second
            // argument is true when the animation was cancelled and becomes the task result, so a
            // normal finish yields false.
            element.Animate<Color>(name, transform, callback, 16, length, easing, (v, c) => taskCompletionSource.SetResult(c));
            return taskCompletionSource.Task;
        }
    }
    public static class PageExtensions
    {
        public static T FindTemplateElementByName<T>(this Page page, string name) where T : Element
        {
            // Page implements IPageController, so this is null only when page itself is null.
            IPageController pageController = page;
            if (pageController == null)
                return null;

            // Searches each internal child's name scope in order and returns the first match
            // found.
            foreach (var element in pageController.InternalChildren)
            {
                T foundElement = element.FindByName<T>(name);

                if (foundElement != null)
                    return foundElement;
            }

            return null;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Allows the sorting of an ObservableCollection in place using the given IComparer.
        /// </summary>
        /// <typeparam name="T">The generic type of the Observablecollection</typeparam>
        /// <param name="collection">The collection that is to be sorted</param>
        /// <param name="comparer">The comparer that will be used to do the sorting.</param>
        public static void Sort<T>(this ObservableCollection<T> collection, IComparer<T> comparer)
        {
            // Sorting a copy and then moving items keeps the same collection instance. Bindings
            // therefore receive Move notifications instead of a replaced collection.
            List<T> sorted = new List<T>(collection);
            sorted.Sort(comparer);

            for (int i = 0; i < sorted.Count; i++)
            {
                // Each pass moves the item that belongs at i into place. For [C, A, B]: A moves
                // from 1 to 0 giving [A, C, B], then B moves from 2 to 1 giving [A, B, C], and C
                // stays.
                collection.Move(collection.IndexOf(sorted[i]), i);
            }
        }

        /// <summary>
        /// Syntatic sugar for adding two thicknesses together so that branching paths can be handled with calculus
        /// </summary>
        public static Thickness Add(this Thickness a, Thickness b)
        {
            // Adds side by side. For example, (1,2,3,4) plus (10,0,0,5) gives (11,2,3,9).
            return new Thickness(a.Left + b.Left, a.Top + b.Top, a.Right + b.Right, a.Bottom + b.Bottom);
        }
    }
}
