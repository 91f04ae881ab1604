// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): the states before and after a StateChanged event.
namespace CommunityToolkit.Maui.Core.Primitives;

public class MediaStateChangedEventArgs : EventArgs
{
    public MediaStateChangedEventArgs(MediaElementState previousState, MediaElementState newState)
    {
        PreviousState = previousState;
        NewState = newState;
    }

    public MediaElementState PreviousState { get; }

    public MediaElementState NewState { get; }
}
