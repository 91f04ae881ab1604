/*
 * A navigation page that adds nothing to WelrodexNavigationPage; its OnAppearing override only
 * calls the base.
 */
using WELRODEX.Utilities;
using PCLStorage;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class LearningCourseNavigationPage : WelrodexNavigationPage
    {
        public LearningCourseNavigationPage ( Page page ) : base ( page ) { }

        protected override void OnAppearing ( )
        {
            base.OnAppearing ( );
        }
    }
}
