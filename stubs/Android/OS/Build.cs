// Stand-in for Android.OS.Build (Mono.Android, no Android workload here): the phone runs API level 33 (Android 13), the level Xamarin.Forms 5's last platform targets.
namespace Android.OS;

public enum BuildVersionCodes
{
    Kitkat = 19,
    Lollipop = 21,
    M = 23,
    N = 24,
    O = 26,
    P = 28,
    Q = 29,
    R = 30,
    S = 31,
    Tiramisu = 33
}

public static class Build
{
    public static string Manufacturer => "Console";

    public static string Model => "Console phone";

    public static class VERSION
    {
        public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;

        public static string Release => "13";
    }
}
