// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): the app only names this namespace in a using, so it holds nothing else.
namespace CommunityToolkit.Maui.MediaElement.PlatformConfiguration.WindowsSpecific;

static class WindowsSpecificNamespace
{
}
