// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): the player states the app tests.
namespace CommunityToolkit.Maui.Core.Primitives;

public enum MediaElementState
{
    None,
    Playing,
    Paused,
    Stopped
}
