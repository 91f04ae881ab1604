// Stand-in for CommunityToolkit.Maui (not served here): valid when the text matches RegexPattern (any text when no pattern is set).
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Behaviors;

public class TextValidationBehavior : ValidationBehavior
{
    public static readonly BindableProperty RegexPatternProperty = BindableProperty.Create(nameof(RegexPattern), typeof(string), typeof(TextValidationBehavior), null);

    public string? RegexPattern
    {
        get => (string?)GetValue(RegexPatternProperty);
        set => SetValue(RegexPatternProperty, value);
    }

    protected override bool Validate(object? value)
    {
        var text = value?.ToString() ?? string.Empty;
        return string.IsNullOrEmpty(RegexPattern) || Regex.IsMatch(text, RegexPattern);
    }
}
