// Stand-in for Android.OS.Process (Mono.Android, no Android workload here): killing the app's own process hands the end of the app to the phone (Killed), else ends this process.
namespace Android.OS;

public static class Process
{
    /// <summary>What killing the app's own process does: set by the phone; by default it exits this process as Android would.</summary>
    public static Action Killed { get; set; } = () => System.Environment.Exit(0);

    public static int MyPid() => System.Environment.ProcessId;

    public static void KillProcess(int pid)
    {
        if (pid == MyPid())
            Killed?.Invoke();
    }
}
