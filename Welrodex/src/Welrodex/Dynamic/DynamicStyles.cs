/*
 * Reads style groups from the location named by ApplicationSettings.StylesJsonLocation and
 * registers each group as an application resource under its name, replacing any entry with the
 * same key. StyleApp makes sure the application has a resource dictionary, fetches the groups
 * through GetEmbeddedStyles, adds them, and then caches a background image path. ResetStyles
 * empties that same dictionary. The static properties hold style values shared across the app; all
 * but LoadingProgressPopUpPageProgressIndicatorTextColor can only be set inside the class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PCLStorage;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;

using WELRODEX.Settings;
using WELRODEX.Utilities;

namespace WELRODEX.Dynamic
{
    public static partial class DynamicStyles
    {
        private static JContainer Constants { get; set; }
        public static Color LoadingProgressPopUpPageProgressIndicatorTextColor
        {
            get { return _loadingProgressPopUpPageProgressIndicatorTextColor; }
            set { _loadingProgressPopUpPageProgressIndicatorTextColor = value; }
        }
        public static string CachedBackgroundImagePath { get; private set; }
        public static string ReferenceMasterBackgroundImagePath { get; private set; }
        public static string LearningCourseMasterBackgroundImagePath { get; private set; }
        public static Color ReferenceMasterDetailPageStatusbarBackgroundColor { get; private set; }
        public static StatusBarTheme ReferenceMasterDetailPageStatusbarTheme { get; private set; }
        public static Color NavigationPageStatusbarBackgroundColor { get; private set; }
        public static StatusBarTheme NavigationPageStatusbarTheme { get; private set; }
        public static bool LearningCourseTabBottomNavigation { get; private set; }
        public static bool HasInitialized { get; private set; }
        public static JContainer StylesContainer { get; private set; }

        /// <summary>
        /// Removes every application resource, including the styles StyleApp added; when Resources
        /// is null the null-conditional call does nothing.
        /// </summary>
        public static void ResetStyles()
        {
            Xamarin.Forms.Application.Current.Resources?.Clear();
        }

        public static async Task StyleApp()
        {
            Benchmark benchmark = new Benchmark("App Styler");
            List<dynamic> styles = null;

            benchmark.Report();

            // A dictionary is created only when none exists, so resources already present are kept
            // and the Add calls below always have a target.
            Application.Current.Resources = Application.Current.Resources ?? new ResourceDictionary();
            try
            {
                styles = await GetEmbeddedStyles();
            }
            catch (Exception e)
            {
                // A loading failure is only written to debug output; styles stays null, so no
                // resource is touched and the background path is not cached.
                System.Diagnostics.Debug.WriteLine(e);
            }
            if (styles != null)
            {
                foreach (dynamic styleGroup in styles)
                {
                    // Removing an existing key first lets a second run replace a style, since
                    // adding a key that is already present would throw.
                    if (Application.Current.Resources.ContainsKey(styleGroup.name))
                    {
                        Application.Current.Resources.Remove(styleGroup.name);
                    }
                    Application.Current.Resources.Add(styleGroup.name, styleGroup.style);
                }
                benchmark.Report();

                // Reached only after a successful load.
                await DynamicStyles.CacheNewBackgroundImagePath();
            }                       
        }

        public static async Task<List<dynamic>> GetEmbeddedStyles()
        {
            // Resolves the configured relative location to a full path and hands it to the
            // overload that takes a path.
            return await GetEmbeddedStyles(WelrodexShared.RelativePathToFullPath(ApplicationSettings.StylesJsonLocation));
        }
    }
}
