// Stand-in for Telerik UI for .NET MAUI (not served here): the busy animations the app's XAML picks.
namespace Telerik.Maui.Controls;

public enum AnimationType
{
    Animation1,
    Animation3,
    Animation5
}
