// Stand-in for Telerik UI for .NET MAUI (not served here): the app only names the namespace Telerik.Maui.Controls.Notifications.Badge in a using, so it holds nothing else.
namespace Telerik.Maui.Controls.Notifications.Badge;

static class BadgeNamespace
{
}
