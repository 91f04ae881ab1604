// Stand-in for Android.Views.InputMethods.InputMethodManager (Mono.Android, no Android workload here): the soft keyboard; the console phone has none, so hiding it always succeeds.
namespace Android.Views.InputMethods;

public enum HideSoftInputFlags
{
    None = 0,
    ImplicitOnly = 1
}

public class InputMethodManager : Java.Lang.Object
{
    public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
}
