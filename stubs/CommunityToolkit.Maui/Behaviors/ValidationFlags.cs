// Stand-in for CommunityToolkit.Maui (not served here): when a validation behavior validates (the app's XAML sets ValidateOnValueChanged).
namespace CommunityToolkit.Maui.Behaviors;

[Flags]
public enum ValidationFlags
{
    None = 0,
    ValidateOnValueChanged = 8
}
