/*
 * A tabbed page that meets INavigationMemoryPage through a settable Last reference to another such
 * page; it adds nothing else.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class WelrodexTabbedPage : TabbedPage, INavigationMemoryPage
    {
        public INavigationMemoryPage Last { get; set; }

        public WelrodexTabbedPage() { }
    }
}
