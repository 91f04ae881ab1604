// Stand-in for Android.Util.DisplayMetrics (Mono.Android, no Android workload here): the console phone's screen, 1080 x 1920 pixels at 420 dpi.
namespace Android.Util;

public enum DisplayMetricsDensity
{
    Low = 120,
    Medium = 160,
    High = 240,
    Xhigh = 320,
    D420 = 420,
    Xxhigh = 480
}

public class DisplayMetrics : Java.Lang.Object
{
    public int WidthPixels => 1080;

    public int HeightPixels => 1920;

    public DisplayMetricsDensity DensityDpi => DisplayMetricsDensity.D420;

    public float Density => (int)DensityDpi / 160f;
}
