// Stand-in for Android.Views' window, menu items, layout inflater and flags (Mono.Android, no Android workload here): an activity's window with its decor view.
using Android.Content;
using Android.Widget;

namespace Android.Views;

public class Window : Java.Lang.Object
{
    internal Window(Context context)
    {
        DecorView = new FrameLayout(context);
    }

    public View DecorView { get; }

    public WindowManagerFlags Flags { get; private set; }

    public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

    public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
}

[Flags]
public enum WindowManagerFlags
{
    Fullscreen = 0x400,
    TranslucentStatus = 0x4000000,
    TranslucentNavigation = 0x8000000
}

[Flags]
public enum GravityFlags
{
    NoGravity = 0,
    Start = 0x800003,
    End = 0x800005,
    Center = 0x11,
    CenterVertical = 0x10
}

public interface IMenuItem
{
    int ItemId { get; }

    Java.Lang.ICharSequence TitleFormatted { get; }
}

public class LayoutInflater : Java.Lang.Object
{
    readonly Context context;

    public LayoutInflater(Context context)
    {
        this.context = context;
    }

    /// <summary>No layout files are packaged here: every layout inflates to an empty frame with the layout's id.</summary>
    public View Inflate(int resource, ViewGroup root) => new FrameLayout(context) { Id = resource };
}
