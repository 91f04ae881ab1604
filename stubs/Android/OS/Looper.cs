// Stand-in for Android.OS.Looper and Handler (Mono.Android, no Android workload here): a thread's message loop is its SynchronizationContext (the console phone's main thread has one); the main looper is the one of the thread that made the first activity.
namespace Android.OS;

public sealed class Looper
{
    readonly SynchronizationContext context;

    Looper(SynchronizationContext context)
    {
        this.context = context;
    }

    /// <summary>The main thread's looper; until an activity exists, the calling thread's.</summary>
    public static Looper MainLooper => main ?? MyLooper();

    static Looper main;

    public static Looper MyLooper() => new(SynchronizationContext.Current);

    /// <summary>Makes the calling thread's loop the main looper, if none is yet (called when the first activity is made).</summary>
    internal static void PrepareMainLooper()
    {
        if (main == null && SynchronizationContext.Current != null)
            main = new Looper(SynchronizationContext.Current);
    }

    /// <summary>Whether the calling thread is this looper's.</summary>
    public bool IsCurrentThread => context == null || SynchronizationContext.Current == context;

    internal void Post(Action action)
    {
        if (context != null)
            context.Post(_ => action(), null);
        else
            ThreadPool.QueueUserWorkItem(_ => action());
    }
}

public class Handler : Java.Lang.Object
{
    readonly Looper looper;

    public Handler()
        : this(Looper.MyLooper())
    {
    }

    public Handler(Looper looper)
    {
        this.looper = looper;
    }

    public bool Post(Action action)
    {
        looper.Post(action);
        return true;
    }

    public bool PostDelayed(Action action, long delayMillis)
    {
        Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => looper.Post(action));
        return true;
    }

    public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
}
