// Stand-in for Android.Widget's text views (Mono.Android, no Android workload here): a view of text that keeps its text, colours, hint and layout settings.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;

namespace Android.Widget;

public class TextView : View
{
    public TextView(Context context)
        : base(context)
    {
    }

    public enum BufferType
    {
        Normal,
        Spannable,
        Editable
    }

    public virtual string Text { get; set; }

    public Java.Lang.ICharSequence TextFormatted { get; private set; }

    public string Hint { get; set; }

    public Color? TextColor { get; private set; }

    public ColorStateList TextColors { get; private set; }

    public Color? HintTextColor { get; private set; }

    public GravityFlags Gravity { get; set; }

    public Typeface Typeface { get; set; }

    public IMovementMethod MovementMethod { get; set; }

    public TextUtils.TruncateAt Ellipsize { get; set; }

    public InputTypes InputType { get; set; }

    public int MaxLines { get; private set; }

    public bool IncludeFontPadding { get; private set; } = true;

    /// <summary>
    /// TextColor and TextColors are kept apart here, while on Android setting one colour also
    /// replaces the text colour state list.
    /// </summary>
    public void SetTextColor(Color color) => TextColor = color;

    public void SetTextColor(ColorStateList colors) => TextColors = colors;

    public void SetHintTextColor(Color color) => HintTextColor = color;

    public void SetMaxLines(int maxLines) => MaxLines = maxLines;

    public void SetIncludeFontPadding(bool includePad) => IncludeFontPadding = includePad;

    /// <summary>
    /// The buffer type is ignored, and setting Text alone leaves TextFormatted unchanged, unlike
    /// Android, where both read one stored text.
    /// </summary>
    public void SetText(Java.Lang.ICharSequence text, BufferType type)
    {
        TextFormatted = text;
        Text = text?.ToString();
    }
}

public class EditText : TextView
{
    public EditText(Context context)
        : base(context)
    {
    }
}

public class Button : TextView
{
    public Button(Context context)
        : base(context)
    {
    }
}

public class SearchView : LinearLayout
{
    /// <summary>A search view holds its plate with the text field and the magnifier icon, under the platform's ids.</summary>
    public SearchView(Context context)
        : base(context)
    {
        var resources = Android.Content.Res.Resources.System;
        var plate = new LinearLayout(context) { Id = resources.GetIdentifier("android:id/search_plate", null, null) };
        plate.AddView(new ImageView(context) { Id = resources.GetIdentifier("android:id/search_mag_icon", null, null) });
        plate.AddView(new EditText(context) { Id = resources.GetIdentifier("android:id/search_src_text", null, null) });
        AddView(plate);
    }

    public InputTypes InputType { get; private set; }

    public void SetInputType(InputTypes type) => InputType = type;
}

public class ProgressBar : View
{
    public ProgressBar(Context context)
        : base(context)
    {
    }

    public ColorStateList ProgressTintList { get; set; }

    public int Progress { get; set; }

    public int Max { get; set; } = 100;
}

public class ListView : ViewGroup
{
    public ListView(Context context)
        : base(context)
    {
    }

    public int DividerHeight { get; set; }
}

public class HorizontalScrollView : FrameLayout
{
    public HorizontalScrollView(Context context)
        : base(context)
    {
    }
}

public class FrameLayout : ViewGroup
{
    public FrameLayout(Context context)
        : base(context)
    {
    }

    public new class LayoutParams : ViewGroup.LayoutParams
    {
        public LayoutParams(int width, int height)
            : base(width, height)
        {
        }
    }
}

public class LinearLayout : ViewGroup
{
    public LinearLayout(Context context)
        : base(context)
    {
    }
}

public enum ToastLength
{
    Short = 0,
    Long = 1
}

public class Toast : Java.Lang.Object
{
    string text;

    public static Toast MakeText(Context context, string text, ToastLength duration) => new() { text = text };

    /// <summary>
    /// The text goes, prefixed "toast: ", to AlertDialog.Shown and the duration is ignored, rather
    /// than a toast being drawn on screen.
    /// </summary>
    public void Show() => Android.App.AlertDialog.Shown("toast: " + text);
}
