// Stand-in for Android.Util.Log (Mono.Android, no Android workload here): logcat; lines are written to the debug output.
namespace Android.Util;

public static class Log
{
    public static int Verbose(string tag, string msg) => Write("V", tag, msg);

    public static int Debug(string tag, string msg) => Write("D", tag, msg);

    public static int Info(string tag, string msg) => Write("I", tag, msg);

    public static int Warn(string tag, string msg) => Write("W", tag, msg);

    public static int Error(string tag, string msg) => Write("E", tag, msg);

    static int Write(string priority, string tag, string msg)
    {
        System.Diagnostics.Debug.WriteLine($"{priority}/{tag}: {msg}");
        return msg?.Length ?? 0;
    }
}
