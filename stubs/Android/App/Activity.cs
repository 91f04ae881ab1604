// Stand-in for Android.App.Activity (Mono.Android, no Android workload here): an activity runs through Android's life cycle (create, start, resume; pause, stop, destroy), starts the app's other activities the same way and hands results back to the one that asked.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App;

public enum Result
{
    Canceled = 0,
    FirstUser = 1,
    Ok = -1
}

public class Activity : ContextWrapper
{
    static readonly List<Activity> stack = new();

    Activity caller;
    int requestCode = -1;
    bool driven;
    State state;
    Result resultCode = Result.Canceled;
    Intent resultData;
    Window window;

    public Activity()
    {
        Looper.PrepareMainLooper();
    }

    enum State
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed
    }

    /// <summary>The activities open now, the newest last.</summary>
    public static IReadOnlyList<Activity> Stack
    {
        get
        {
            lock (stack)
                return stack.ToArray();
        }
    }

    /// <summary>Set by the phone: the app's last activity has closed (the home screen shows).</summary>
    public static Action LastClosed { get; set; }

    public Intent Intent { get; set; }

    public bool IsFinishing { get; private set; }

    public bool IsDestroyed => state == State.Destroyed;

    public virtual Window Window => window ??= new Window(this);

    public virtual ActionBar ActionBar { get; } = new();

    public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

    public virtual View CurrentFocus => null;

    public virtual LayoutInflater LayoutInflater => new(this);

    /// <summary>Starts this app's launcher (or any) activity as Android does when the user opens the app: created, started and resumed.</summary>
    public static Activity Launch(Type activityType) => Start(new Intent(Application.Context, activityType), null, -1);

    /// <summary>Creates the intent's activity over the caller and runs it to resumed; the caller is paused first and stopped once covered (and finished when it keeps no history).</summary>
    internal static Activity Start(Intent intent, Activity caller, int requestCode)
    {
        var activity = (Activity)Activator.CreateInstance(intent.ActivityType)
            ?? throw new ActivityNotFoundException(intent.ActivityType.FullName);
        activity.Intent = intent;
        activity.caller = caller;
        activity.requestCode = requestCode;
        activity.driven = true;
        caller?.Pause();
        lock (stack)
            stack.Add(activity);
        activity.state = State.Created;
        activity.OnCreate(null);
        if (!activity.IsFinishing)
            activity.Resume();
        if (caller is { IsFinishing: false })
        {
            caller.Stop();
            if (caller.GetType().GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().Any(a => a.NoHistory))
                caller.Finish();
        }
        return activity;
    }

    void Resume()
    {
        if (state == State.Stopped)
            OnRestart();
        if (state is State.Created or State.Stopped)
        {
            state = State.Started;
            OnStart();
        }
        if (state is State.Started or State.Paused)
        {
            state = State.Resumed;
            OnResume();
        }
    }

    void Pause()
    {
        if (state != State.Resumed)
            return;
        state = State.Paused;
        OnPause();
    }

    void Stop()
    {
        Pause();
        if (state is not (State.Started or State.Paused))
            return;
        state = State.Stopped;
        OnStop();
    }

    protected virtual void OnCreate(Bundle savedInstanceState)
    {
        // Started outside Android's life cycle (only OnCreate called): the rest of the start follows on the main looper, as Android posts it.
        if (driven)
            return;
        driven = true;
        state = State.Created;
        lock (stack)
            stack.Add(this);
        new Handler(Looper.MainLooper).Post(() =>
        {
            if (!IsFinishing)
                Resume();
        });
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnRestart()
    {
    }

    protected virtual void OnResume()
    {
    }

    protected virtual void OnPause()
    {
    }

    protected virtual void OnStop()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
    {
    }

    public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
    {
    }

    public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

    public virtual void OnBackPressed() => Finish();

    public virtual void SetContentView(int layoutResID)
    {
    }

    public virtual void SetContentView(View view) => ((ViewGroup)Window.DecorView).AddView(view);

    public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

    public void SetResult(Result resultCode) => SetResult(resultCode, null);

    public void SetResult(Result resultCode, Intent data)
    {
        this.resultCode = resultCode;
        resultData = data;
    }

    /// <summary>Starts an activity of this app whose result comes back to OnActivityResult; another app's gets the intent (Application.HandOff) and the user comes back with no result.</summary>
    public virtual void StartActivityForResult(Intent intent, int requestCode)
    {
        if (intent.ActivityType != null)
        {
            Start(intent, this, requestCode);
            return;
        }
        Application.HandOffIntent(intent);
        Android.Provider.CalendarProvider.Save(intent);
        new Handler(Looper.MainLooper).Post(() => OnActivityResult(requestCode, Result.Canceled, null));
    }

    /// <summary>Runs the action on the main thread: at once when called there, else posted to it.</summary>
    public void RunOnUiThread(Action action)
    {
        if (Looper.MainLooper.IsCurrentThread)
            action();
        else
            new Handler(Looper.MainLooper).Post(action);
    }

    /// <summary>The phone grants every permission: the answer comes back on the main thread.</summary>
    public void RequestPermissions(string[] permissions, int requestCode) =>
        new Handler(Looper.MainLooper).Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));

    /// <summary>Closes this activity: paused, stopped and destroyed; the one that started it for a result gets it, and the one below comes back.</summary>
    public virtual void Finish()
    {
        if (IsFinishing)
            return;
        IsFinishing = true;
        bool wasTop;
        Activity below;
        lock (stack)
        {
            wasTop = stack.LastOrDefault() == this;
            stack.Remove(this);
            below = stack.LastOrDefault();
        }
        Pause();
        if (caller != null && requestCode >= 0 && !caller.IsDestroyed)
            caller.OnActivityResult(requestCode, resultCode, resultData);
        if (wasTop && below is { IsFinishing: false })
            below.Resume();
        Stop();
        state = State.Destroyed;
        OnDestroy();
        if (below == null)
            LastClosed?.Invoke();
    }

    /// <summary>Closes this activity and the ones below it.</summary>
    public void FinishAffinity()
    {
        foreach (var activity in Stack.Reverse())
            activity.Finish();
    }
}

public class ActionBar : Java.Lang.Object
{
    public string Title { get; set; }
}
