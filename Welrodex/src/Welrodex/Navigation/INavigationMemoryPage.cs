/*
 * Combines the MAUI page controller contracts with a nullable Last link to another such page, so
 * pages can be chained.
 */
namespace Welrodex.Navigation;

public interface INavigationMemoryPage : Microsoft.Maui.Controls.ILayout, Microsoft.Maui.Controls.IPageController,
    Microsoft.Maui.Controls.IVisualElementController, Microsoft.Maui.Controls.IElementController,
    Microsoft.Maui.Controls.IElementConfiguration<Microsoft.Maui.Controls.Page>
{
    INavigationMemoryPage? Last { get; set; }
}
