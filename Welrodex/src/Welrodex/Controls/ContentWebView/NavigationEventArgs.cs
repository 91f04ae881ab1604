/*
 * Event data of a content web view's navigation (named by GenericInterfacePageViewModel).
 */
namespace Welrodex.Controls.ContentWebView;

public class NavigationEventArgs : EventArgs
{
}
