/*
 * A legend entry control that shows a title, a colour box and a value/max text. It binds to
 * itself, and a change to Value or Max writes FullValueText straight into the value label, because
 * that computed property raises no change notification of its own.
 */
namespace Welrodex.FmsCalculator.Components;

public partial class LegendRow : ContentView
{
    private static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(LegendRow), string.Empty);

    /// <summary>
    /// Value and Max are init-only, so this callback runs while the object initializer sets them.
    /// For example, Value 3.5 with Max 10 shows "3.50/10.00".
    /// </summary>
    private static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(LegendRow), (double)0, propertyChanged: (bindable, _, _) => ((LegendRow)bindable).LegendValueLabel.Text = ((LegendRow)bindable).FullValueText);

    private static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max), typeof(double), typeof(LegendRow), (double)0, propertyChanged: (bindable, _, _) => ((LegendRow)bindable).LegendValueLabel.Text = ((LegendRow)bindable).FullValueText);

    public static readonly BindableProperty BoxColorProperty = BindableProperty.Create(nameof(BoxColor), typeof(Color), typeof(LegendRow), Colors.Navy);

    public LegendRow()
    {
        InitializeComponent();
        // Bindings in the markup resolve against this control's own properties, so no separate
        // view model is needed.
        BindingContext = this;
    }

    public string FullValueText => $"{Value:0.00}/{Max:0.00}";

    public string Title { get => (string)GetValue(TitleProperty); init => SetValue(TitleProperty, value); }
    public double Value { get => (double)GetValue(ValueProperty); init => SetValue(ValueProperty, value); }
    public double Max { get => (double)GetValue(MaxProperty); init => SetValue(MaxProperty, value); }

    public Color BoxColor { get => (Color)GetValue(BoxColorProperty); set => SetValue(BoxColorProperty, value); }
}
