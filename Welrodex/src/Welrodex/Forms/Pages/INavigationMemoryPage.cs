/*
 * Page contract with a settable Last reference to another such page, letting pages form a chain.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public interface INavigationMemoryPage : ILayout, IPageController, IVisualElementController, IElementController, IElementConfiguration<Page>
    {
        INavigationMemoryPage Last { get; set; }
    }
}
