// Stand-in for Android.Widget.ImageView (no Android workload here): an image view that keeps the colour filter set on it.
using Android.Graphics;

namespace Android.Widget;

public class ImageView : Android.Views.View
{
    public Color? ColorFilter { get; private set; }

    public void SetColorFilter(Color color)
    {
        ColorFilter = color;
    }
}
