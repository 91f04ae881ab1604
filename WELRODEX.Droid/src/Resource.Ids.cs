// The app's resource ids that its code names (layouts, view ids, drawables), as Android's resource compiler numbers them.
namespace WELRODEX.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int search = 0x7f080001;
        }

        public partial class Id
        {
            public const int action_bar = 0x7f0a0001;
            public const int largeLabel = 0x7f0a0002;
            public const int InfoWindowInnerTitle = 0x7f0a0003;
            public const int InfoWindowSubTitle = 0x7f0a0004;
            public const int NavButton = 0x7f0a0005;
        }

        public partial class Layout
        {
            public const int map_marker_info_window = 0x7f0d0001;
            public const int splash_screen = 0x7f0d0002;
            public const int Tabbar = 0x7f0d0003;
            public const int Toolbar = 0x7f0d0004;
        }
    }
}
