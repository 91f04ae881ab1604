// Stand-in for Android.Widget.ImageView (no Android workload here): an image view that keeps the colour filter, resource or URI set on it.
using Android.Content;
using Android.Graphics;

namespace Android.Widget;

public class ImageView : Android.Views.View
{
    public ImageView()
    {
    }

    public ImageView(Context context)
        : base(context)
    {
    }

    public Color? ColorFilter { get; private set; }

    public int ImageResource { get; private set; }

    public Android.Net.Uri ImageUri { get; private set; }

    public void SetColorFilter(Color color)
    {
        ColorFilter = color;
    }

    public void SetImageResource(int resId) => ImageResource = resId;

    public void SetImageURI(Android.Net.Uri uri) => ImageUri = uri;
}

public class ImageButton : ImageView
{
    public ImageButton(Context context)
        : base(context)
    {
    }
}
