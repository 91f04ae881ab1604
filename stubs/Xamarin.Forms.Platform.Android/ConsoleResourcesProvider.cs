// Stand-in for Xamarin.Forms' Android platform (not served here): the system styles (Device.Styles' keys) at Android's text sizes.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class ConsoleResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary
        {
            [Device.Styles.TitleStyleKey] = Text(24),
            [Device.Styles.SubtitleStyleKey] = Text(16),
            [Device.Styles.BodyStyleKey] = Text(14),
            [Device.Styles.CaptionStyleKey] = Text(12),
            [Device.Styles.ListItemTextStyleKey] = Text(16),
            [Device.Styles.ListItemDetailTextStyleKey] = Text(14)
        };

        static Style Text(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
    }
}
