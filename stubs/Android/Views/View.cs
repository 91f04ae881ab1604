// Stand-in for Android.Views.View (no Android workload here): the base of the Android views; it keeps what is set on it (colour, padding, id) for whoever reads it back.
using Android.Content;
using Android.Graphics;

namespace Android.Views;

public class View : Java.Lang.Object
{
    public View()
    {
    }

    public View(Context context)
    {
        Context = context;
    }

    public Context Context { get; }

    public int Id { get; set; }

    public ViewGroup Parent { get; internal set; }

    public Color? BackgroundColor { get; private set; }

    public Android.OS.IBinder WindowToken => null;

    public float ScaleY { get; set; } = 1;

    public ViewStates Visibility { get; set; }

    public StatusBarVisibility SystemUiVisibility { get; set; }

    public int PaddingLeft { get; private set; }

    public int PaddingTop { get; private set; }

    public int PaddingRight { get; private set; }

    public int PaddingBottom { get; private set; }

    public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;

    public void SetPadding(int left, int top, int right, int bottom)
    {
        PaddingLeft = left;
        PaddingTop = top;
        PaddingRight = right;
        PaddingBottom = bottom;
    }

    public void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

    public void RequestLayout()
    {
    }

    public void Invalidate()
    {
    }

    /// <summary>This view or the first descendant with the id.</summary>
    public virtual View FindViewById(int id) => Id == id ? this : null;

    public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

    protected virtual void OnDraw(Canvas canvas)
    {
    }
}

public enum ViewStates
{
    Visible = 0,
    Invisible = 4,
    Gone = 8
}

[Flags]
public enum StatusBarVisibility
{
    Visible = 0,
    Hidden = 1
}
