// Stand-in for Telerik UI for .NET MAUI (not served here): the Telerik XAML namespace the app's XAML uses.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls")]
