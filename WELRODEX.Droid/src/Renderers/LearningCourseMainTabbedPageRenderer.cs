/*
 * Tabbed page renderer for the learning course screen. It styles the bottom navigation bar from
 * DynamicStyles and sends taps on a tab titled "exit" to the page's exit handler. Styling runs
 * once per tab setup: the _isShiftModeSet flag is cleared whenever the page reports rebuilt tabs.
 * The next SetShiftMode call, from that callback or from OnLayout, searches the view tree for the
 * BottomNavigationView and applies label mode and color lists. The Extensions class provides the
 * helper that walks the bar's item views.
 */
using Android.Content;
using Android.Support.Design.Internal;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using WELRODEX.Forms.Pages;
using System.Linq;
using System.Collections.Generic;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using ATextView = Android.Support.V7.Widget.AppCompatTextView;
using Xamarin.Forms;
using WELRODEX.Dynamic;
using Android.Content.Res;
using Android.Graphics.Drawables;
using AImageView = Android.Widget.ImageView;
using Android.Views;
using Android.Graphics;
using Java.IO;
using View = Android.Views.View;

namespace WELRODEX.Droid.Renderers
{
    public class LearningCourseMainTabbedPageRenderer : TabbedPageRenderer, TabLayout.IOnTabSelectedListener, BottomNavigationView.IOnNavigationItemSelectedListener
    {
        private LearningCourseMainTabbedPage _page;
        /// <summary>
        /// Limits the view tree search and styling to run only until one attempt succeeds. The
        /// page's OnTabsSetUp callback clears it again.
        /// </summary>
        private bool _isShiftModeSet;

        public LearningCourseMainTabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                _page = (LearningCourseMainTabbedPage)e.NewElement;

                // The page calls this after rebuilding its tabs. Clearing the flag first makes
                // sure the new item views get restyled.
                _page.OnTabsSetUp = () =>
                {
                    _isShiftModeSet = false;
                    this.SetShiftMode();
                };
            }
            else
                _page = (LearningCourseMainTabbedPage)e.OldElement;
        }

        async void TabLayout.IOnTabSelectedListener.OnTabSelected(TabLayout.Tab tab)
        {
            if (Element == null || _page == null)
                return;

            // The match ignores case and surrounding whitespace, so " Exit " matches. The callback
            // passed in clears the activity's navigation menu button handler.
            if (tab.Text.ToLower().Trim() == "exit")
            {
                await _page.OnExitTabClick(() => {
                    MainActivity.Instance.OnNavigationMenuButtonClicked = null;
                });
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Runs only when the bottom-navigation style is on. Every layout pass retries until
            // the flag is set.
            if (!DynamicStyles.LearningCourseTabBottomNavigation)
                return;
            
            SetShiftMode();
        }

        void SetShiftMode()
        {
            try
            {
                if (!this._isShiftModeSet)
                {
                    // SingleOrDefault throws if more than one BottomNavigationView is found. The
                    // catch below logs that and leaves the flag unset, so the next call tries
                    // again.
                    var bottomNavigationView = GetAllChildViews(this.ViewGroup).SingleOrDefault(x => x is BottomNavigationView) as BottomNavigationView;
                    if (bottomNavigationView != null)
                    {
                        // Passing false for shift mode selects always-labeled items, with the
                        // style colors for icons and text.
                        bottomNavigationView.SetShiftMode(false, false, IconColorList, IconTextColorList);
                        this._isShiftModeSet = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine($"Error setting ShiftMode: {ex}");
            }
        }

        /// <summary>
        /// ColorStateList uses the first entry whose states match. A negative attribute means the
        /// state must be absent, so an unchecked item takes the first color and a checked item
        /// takes the second. Each read builds a new list from the current DynamicStyles values.
        /// </summary>
        ColorStateList IconColorList => new ColorStateList(
            new[]
            {
                 new[] { -global::Android.Resource.Attribute.StateChecked },
                 new[] { global::Android.Resource.Attribute.StateChecked },

            },
            new[]
            {
                (int)DynamicStyles.LearningCourseTabIconColor.ToAndroid(),
                (int)DynamicStyles.LearningCourseSelectedTabIconColor.ToAndroid()
            });

        /// <summary>
        /// Same two-state layout as IconColorList, applied to the item labels instead of the icons.
        /// </summary>
        ColorStateList IconTextColorList => new ColorStateList(
            new[] {
                new[] { -global::Android.Resource.Attribute.StateChecked },
                new[] { global::Android.Resource.Attribute.StateChecked }
            },
            new[]
            {
                (int)DynamicStyles.LearningCourseTabTextColor.ToAndroid(),
                (int)DynamicStyles.LearningCourseSelectedTabTextColor.ToAndroid()
            });

        /// <summary>
        /// Collects every descendant depth-first, listing each child before its own descendants.
        /// The starting group itself is not included. For group A with children B (holding C) and
        /// D, the result is [B, C, D]. A view that is not a group yields a list containing only
        /// itself. Distinct drops any repeated entries.
        /// </summary>
        List<View> GetAllChildViews(View view)
        {
            if (!(view is ViewGroup vg))
            {
                return new List<View> { view };
            }

            List<View> viewList = new List<View>();
            for (var i = 0; i < vg.ChildCount; i++)
            {
                var child = vg.GetChildAt(i);
                var childList = new[] { child }.ToList();
                childList.AddRange(GetAllChildViews(child));
                viewList.AddRange(childList);
            }
            return viewList.Distinct().ToList();
        }

        bool BottomNavigationView.IOnNavigationItemSelectedListener.OnNavigationItemSelected(IMenuItem item)
        {
            // The base renderer handles the selection first. The method always returns true, so
            // the tapped item is shown as selected.
            base.OnNavigationItemSelected(item);

            // Exit handling runs only after the page has built its tabs. It is posted to the main
            // thread, where the title is checked again before OnExitTabClick is awaited.
            if (item.TitleFormatted.ToString().ToLower().Trim() == "exit" && _page.DidBuildTabs)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (item.TitleFormatted.ToString().ToLower().Trim() == "exit")
                    {
                        await _page.OnExitTabClick(() => {
                            MainActivity.Instance.OnNavigationMenuButtonClicked = null;
                        });
                    }
                });
            }

            return true;
        }
    }

    public static class Extensions
    {
        public static void SetShiftMode(this BottomNavigationView bottomNavigationView, bool enableShiftMode, bool enableItemShiftMode, ColorStateList iconColors = null, ColorStateList textColors = null)
        {
            try
            {
                // With shift mode off, every item always shows its label (Labeled). With it on,
                // the bar decides (Auto).
                bottomNavigationView.LabelVisibilityMode = enableShiftMode ? Android.Support.Design.Widget.LabelVisibilityMode.LabelVisibilityAuto : Android.Support.Design.Widget.LabelVisibilityMode.LabelVisibilityLabeled;

                // The menu view is expected to be the bar's first child. If it is not, nothing
                // else is styled.
                var menuView = bottomNavigationView.GetChildAt(0) as BottomNavigationMenuView;
                if (menuView == null)
                {
                    return;
                }

                for (var i = 0; i < menuView.ChildCount; i++)
                {
                    var itemView = menuView.GetChildAt(i) as BottomNavigationItemView;
                    if (itemView != null)
                    {
                        if (iconColors != null)
                        {
                            itemView.SetIconTintList(iconColors);
                        }
                        if (textColors != null)
                        {
                            itemView.SetTextColor(textColors);
                        }
                        // Exceptions from the large-label lookup and changes are swallowed, for
                        // example when the label is missing and the cast yields null. The
                        // remaining items still get styled.
                        try
                        {
                            var largeTextView = itemView.FindViewById(Resource.Id.largeLabel) as ATextView;
                            largeTextView.SetPadding(0, 0, 0, 0);
                            largeTextView.SetPaddingRelative(0, 0, 0, 0);
                            // Long labels end in an ellipsis instead of running past the zero
                            // padding.
                            largeTextView.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
                        }
                        catch (System.Exception ex)
                        { }
                    }
                }
                // Refreshes the menu items so the new label mode and colors take effect.
                menuView.UpdateMenuView();
            }
            catch (System.Exception ex)
            {
            }
        }
    }
}
