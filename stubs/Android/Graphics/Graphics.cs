// Stand-in for Android.Graphics' canvas, typefaces and drawables (Mono.Android, no Android workload here): nothing is drawn on the console phone.
using Android.Content.Res;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string family)
        {
            Family = family;
        }

        public string Family { get; }

        public static Typeface Default { get; } = new("sans-serif");

        /// <summary>The font file in the app's assets; no assets are packaged here, so a missing file throws as on Android.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            using (mgr.Open(path))
                return new Typeface(path);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}
