/*
 * Row contract for accordion entries, extending the cell binding context. It adds favourite and
 * viewed status, title and subtitle display settings, and expand and collapse icon paths. It also
 * gives the image sources the row shows, and one method to refresh tracking properties, with
 * reevaluate defaulting to true.
 */
using WELRODEX.Data.Models;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public interface IAccordionItem : IAccordionCellBindingContext
    {
        bool IsFavorite { get; set; }

        ViewedContentStatus ViewedStatus { get; set; }

        ImageSource FavoritesIconSource { get; }

        TextAlignment TextAlignment { get; }

        LayoutOptions TextLayoutAlignment { get; }

        string Title { get; }
        Thickness SubtitlePadding { get; }
        bool ShouldShowSubtitle { get; }
        string DisplaySubtitle { get; }

        bool EnableFavorites { get; }
        void RefreshTrackingViewProperties(bool reevaluate = true);

        string ExpandedIconPath { get; set; }

        string CollapsedIconPath { get; set; }

        bool SecondaryImageIsVisible { get; }
        ImageSource ActionIconSource { get; }
        ImageSource SecondaryIconSource { get; }

        bool ShouldShowViewedContentIcon { get; }
        ImageSource ViewedContentIconSource { get; }
    }
}
