/*
 * An empty content page with no content or behaviour of its own; it only supplies a blank page
 * type.
 */
using WELRODEX.Utilities;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class LearnincCourseNavigationDummyContentPage : ContentPage
    {
        public LearnincCourseNavigationDummyContentPage()
        {

        }
    }
}
