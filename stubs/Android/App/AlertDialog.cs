// Stand-in for Android.App.AlertDialog and Android.Widget.Toast (Mono.Android, no Android workload here): a native dialog or toast shown is a line for the phone (Shown); the open dialog's buttons can be pressed (Click).
using Android.Content;

namespace Android.App;

public class AlertDialog : Java.Lang.Object
{
    readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new();

    /// <summary>Where a shown dialog or toast goes as one line; by default a "[dialog] ..." line on the console.</summary>
    public static Action<string> Shown { get; set; } = line => Console.WriteLine("[dialog] " + line);

    /// <summary>The dialog shown last and not answered yet.</summary>
    public static AlertDialog Current { get; private set; }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public IReadOnlyCollection<string> Buttons => buttons.Keys;

    /// <summary>Raised when the dialog is cancelled (back key or a touch outside) in place of a button.</summary>
    public event EventHandler CancelEvent;

    public void Show()
    {
        Current = this;
        Shown($"{Title}: {Message} [{string.Join(" | ", buttons.Keys)}]");
    }

    public void Dismiss()
    {
        if (Current == this)
            Current = null;
    }

    /// <summary>Presses the button with that text: the dialog closes and the button's handler runs.</summary>
    public void Click(string button)
    {
        Dismiss();
        if (buttons.TryGetValue(button, out var handler))
            handler?.Invoke(this, new DialogClickEventArgs(button == Buttons.FirstOrDefault() ? -1 : -2));
    }

    public class Builder : Java.Lang.Object
    {
        readonly AlertDialog dialog = new();

        public Builder(Context context)
        {
        }

        public Builder SetTitle(string title)
        {
            dialog.Title = title;
            return this;
        }

        public Builder SetMessage(string message)
        {
            dialog.Message = message;
            return this;
        }

        public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler);

        public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(Android.Resource.String.Text(textId), handler);

        public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler);

        public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(Android.Resource.String.Text(textId), handler);

        public AlertDialog Create() => dialog;

        public AlertDialog Show()
        {
            dialog.Show();
            return dialog;
        }

        Builder Button(string text, EventHandler<DialogClickEventArgs> handler)
        {
            dialog.buttons[text] = handler;
            return this;
        }
    }
}
