/*
 * A reusable row view that shows a title and a value as a pair of labels. Bindable properties hold
 * the row's state. For Title, Value, RowDecorations and FontAttributes, a static change callback
 * copies each new value straight into TitleLabel and/or ValueLabel, so the labels follow the
 * property whether it is set in code or through a binding. Checked only stores its value, and no
 * callback touches the labels. ToString joins title and value into one line of text.
 */
namespace Welrodex.FmsCalculator.Components;

public partial class ResultsRow : Microsoft.Maui.Controls.ContentView
{
    /// <summary>
    /// A null new value becomes an empty string, so the label never receives null; the callback
    /// fires only when the stored value changes, so the label is not touched until Title is first
    /// set to something other than the empty default.
    /// </summary>
    static readonly global::Microsoft.Maui.Controls.BindableProperty TitleProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("Title", typeof(string), typeof(global::Welrodex.FmsCalculator.Components.ResultsRow), string.Empty, defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.OneWay, propertyChanged: static (bindable, _, newVal) => ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).TitleLabel.Text = newVal?.ToString() ?? string.Empty);
    public static readonly global::Microsoft.Maui.Controls.BindableProperty ValueProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("Value", typeof(string), typeof(global::Welrodex.FmsCalculator.Components.ResultsRow), string.Empty, defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.OneWay, propertyChanged: static (bindable, _, newVal) => ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).ValueLabel.Text = newVal?.ToString() ?? string.Empty);
    /// <summary>
    /// There is no change callback here, so setting Checked alters no label; the value is only
    /// stored and can be read through the property or a binding.
    /// </summary>
    static readonly global::Microsoft.Maui.Controls.BindableProperty CheckedProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("Checked", typeof(bool), typeof(global::Welrodex.FmsCalculator.Components.ResultsRow), false, defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.OneWay);
    /// <summary>
    /// The chained assignment gives both labels the same decorations, so title and value are always
    /// underlined or struck through together; a null value falls back to the enum default.
    /// </summary>
    public static readonly global::Microsoft.Maui.Controls.BindableProperty RowDecorationsProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("RowDecorations", typeof(global::Microsoft.Maui.TextDecorations), typeof(global::Welrodex.FmsCalculator.Components.ResultsRow), default(global::Microsoft.Maui.TextDecorations), defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.OneWay, propertyChanged: static (bindable, _, newVal) => ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).ValueLabel.TextDecorations = ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).TitleLabel.TextDecorations = newVal != null ? (global::Microsoft.Maui.TextDecorations)newVal : default);
    /// <summary>
    /// This follows the decorations pattern: one value styles both labels, e.g. Bold makes title
    /// and value bold together.
    /// </summary>
    public static readonly global::Microsoft.Maui.Controls.BindableProperty FontAttributesProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FontAttributes", typeof(global::Microsoft.Maui.Controls.FontAttributes), typeof(global::Welrodex.FmsCalculator.Components.ResultsRow), default(global::Microsoft.Maui.Controls.FontAttributes), defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.OneWay, propertyChanged: static (bindable, _, newVal) => ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).ValueLabel.FontAttributes = ((global::Welrodex.FmsCalculator.Components.ResultsRow)bindable).TitleLabel.FontAttributes = newVal != null ? (global::Microsoft.Maui.Controls.FontAttributes)newVal : default);
    public ResultsRow()
    {
        InitializeComponent();
        // Makes the view its own binding context, so bindings resolved against this context read
        // the row's own properties rather than a context inherited from the parent.
        BindingContext = this;
    }

    /// <summary>
    /// For example, Title "Fuel" and Value "1200" give "Fuel: 1200"; a null part is concatenated as
    /// empty text.
    /// </summary>
    public override string ToString() => Title + ": " + Value;

    public string Title
    {
        // The cast holds because the bindable property only accepts values of its declared type.
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public bool Checked
    {
        get => (bool)GetValue(CheckedProperty);
        set => SetValue(CheckedProperty, value);
    }

    public global::Microsoft.Maui.TextDecorations RowDecorations
    {
        get => (global::Microsoft.Maui.TextDecorations)GetValue(RowDecorationsProperty);
        set => SetValue(RowDecorationsProperty, value);
    }

    public global::Microsoft.Maui.Controls.FontAttributes FontAttributes
    {
        get => (global::Microsoft.Maui.Controls.FontAttributes)GetValue(FontAttributesProperty);
        set => SetValue(FontAttributesProperty, value);
    }
}
