// Stand-in for Android.App.Application (Mono.Android, no Android workload here): the app's context; what the app hands to another app (mail, dialer, browser, file viewer, calendar, share) goes to HandOff as one line.
using Android.Content;

namespace Android.App;

public class Application : ContextWrapper
{
    static readonly Application instance = new();
    static Action<string> handOff;

    public static Context Context => instance;

    /// <summary>Where an intent for another app goes, as a line such as "send (message/rfc822) email=a@b.example subject=Hello"; by default a "[phone] ..." line on the console.</summary>
    public static Action<string> HandOff
    {
        get => handOff ?? (line => Console.WriteLine("[phone] " + line));
        set => handOff = value;
    }

    /// <summary>Another app takes the intent: a chooser's target is handed off with the chooser's title.</summary>
    internal static void HandOffIntent(Intent intent)
    {
        if (intent.Action == Intent.ActionChooser && intent.Extras.Get(Intent.ExtraIntent) is Intent target)
            HandOff(target.ToString());
        else
            HandOff(intent.ToString());
    }
}

public class Service : ContextWrapper
{
    /// <summary>Started by Context.StartService.</summary>
    internal virtual void Start(Intent intent)
    {
    }

    public void StopSelf()
    {
    }
}

/// <summary>Handles its intents one at a time on a worker thread, as Android's IntentService does.</summary>
public abstract class IntentService : Service
{
    protected IntentService(string name)
    {
        Name = name;
    }

    public string Name { get; }

    protected abstract void OnHandleIntent(Intent intent);

    internal override void Start(Intent intent) => Task.Run(() => OnHandleIntent(intent));
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityAttribute : Attribute
{
    public bool MainLauncher { get; set; }

    public bool NoHistory { get; set; }

    public string Label { get; set; }

    public string Theme { get; set; }

    public string Icon { get; set; }

    public string RoundIcon { get; set; }

    public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }

    public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ServiceAttribute : Attribute
{
    public string Name { get; set; }

    public bool Exported { get; set; }
}
