// Stand-in for Telerik UI for .NET MAUI (not served here): a segmented control built on Picker; choosing a segment sets SelectedIndex and raises SelectionChanged.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public class RadSegmentedControl : Picker
{
    /// <summary>
    /// The four segment colors are only stored here, since Picker draws nothing with them, whereas
    /// in Telerik's control they color the segments.
    /// </summary>
    public static readonly BindableProperty SegmentTextColorProperty = BindableProperty.Create(nameof(SegmentTextColor), typeof(Color), typeof(RadSegmentedControl), null);

    public static readonly BindableProperty SegmentBackgroundColorProperty = BindableProperty.Create(nameof(SegmentBackgroundColor), typeof(Color), typeof(RadSegmentedControl), null);

    public static readonly BindableProperty SelectedSegmentTextColorProperty = BindableProperty.Create(nameof(SelectedSegmentTextColor), typeof(Color), typeof(RadSegmentedControl), null);

    public static readonly BindableProperty SelectedSegmentBackgroundColorProperty = BindableProperty.Create(nameof(SelectedSegmentBackgroundColor), typeof(Color), typeof(RadSegmentedControl), null);

    public RadSegmentedControl()
    {
        SelectedIndexChanged += (_, eventArgs) => SelectionChanged?.Invoke(this, eventArgs);
    }

    public event EventHandler? SelectionChanged;

    public Color? SegmentTextColor
    {
        get => (Color?)GetValue(SegmentTextColorProperty);
        set => SetValue(SegmentTextColorProperty, value);
    }

    public Color? SegmentBackgroundColor
    {
        get => (Color?)GetValue(SegmentBackgroundColorProperty);
        set => SetValue(SegmentBackgroundColorProperty, value);
    }

    public Color? SelectedSegmentTextColor
    {
        get => (Color?)GetValue(SelectedSegmentTextColorProperty);
        set => SetValue(SelectedSegmentTextColorProperty, value);
    }

    public Color? SelectedSegmentBackgroundColor
    {
        get => (Color?)GetValue(SelectedSegmentBackgroundColorProperty);
        set => SetValue(SelectedSegmentBackgroundColorProperty, value);
    }
}
