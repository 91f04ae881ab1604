/*
 * Per-generator display flags: viewed-content tracking and favorites default to off, while content
 * icons and the content trail default to on.
 */
using WELRODEX.Settings;

namespace WELRODEX.WebViews.RazorViews.Models
{
    public class ContentGeneratorSettingsOverride
    {
        public bool EnableViewedContentTracking;
        public bool EnableFavorites;

        public bool ShowContentIcons = true;
        public bool UseContentTrail = true;

    }
}
