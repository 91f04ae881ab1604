// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): the new position of a PositionChanged event.
namespace CommunityToolkit.Maui.Core.Primitives;

public class MediaPositionChangedEventArgs : EventArgs
{
    public MediaPositionChangedEventArgs(TimeSpan position)
    {
        Position = position;
    }

    public TimeSpan Position { get; }
}
