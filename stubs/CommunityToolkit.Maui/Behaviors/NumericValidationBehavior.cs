// Stand-in for CommunityToolkit.Maui (not served here): valid when the text is a number from MinimumValue to MaximumValue.
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Behaviors;

public class NumericValidationBehavior : ValidationBehavior
{
    public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(NumericValidationBehavior), double.NegativeInfinity);

    public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(NumericValidationBehavior), double.PositiveInfinity);

    public double MinimumValue
    {
        get => (double)GetValue(MinimumValueProperty);
        set => SetValue(MinimumValueProperty, value);
    }

    public double MaximumValue
    {
        get => (double)GetValue(MaximumValueProperty);
        set => SetValue(MaximumValueProperty, value);
    }

    protected override bool Validate(object? value)
    {
        // Only the range is checked here; the toolkit's behavior also checks the number of decimal
        // places.
        return value is string text
            && double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number)
            && number >= MinimumValue
            && number <= MaximumValue;
    }
}
