// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): MediaElement under the toolkit's XAML namespace.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
