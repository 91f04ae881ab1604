// Stand-in for Telerik UI for .NET MAUI (not served here): a text input, which is an Entry here (TelerikStyles.xaml styles it).
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

public class RadTextInput : Entry
{
}
