// Stand-in for CommunityToolkit.Maui (not served here): valid when every child validation behavior is valid for the view's text.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Behaviors;

[ContentProperty(nameof(Children))]
public class MultiValidationBehavior : ValidationBehavior
{
    public IList<ValidationBehavior> Children { get; } = new List<ValidationBehavior>();

    protected override bool Validate(object? value)
    {
        var isValid = true;
        foreach (var child in Children)
        {
            isValid &= child.ValidateNested(value);
        }

        return isValid;
    }
}
