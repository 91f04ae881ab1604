using WELRODEX.Abstractions;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// The visual representation in the ReferenceMaster's List view.
    /// Pass this in, typically in the form of an IWelrodexNavigationItem
    /// </summary>
    public interface IReferenceMasterNavigationItem : IWelrodexNavigationItem
    {
        /// <summary>
        /// Indicator whether icon image source is valid
        /// </summary>
        bool HasIconImage { get; }

        /// <summary>
        /// The icon representing this list item on the left side
        /// </summary>
        ImageSource IconImageSource { get; }

        /// <summary>
        /// indicator that this item should have an action image and it is not null
        /// </summary>
        bool HasActionImage { get; }

        /// <summary>
        /// The action image on the right side
        /// </summary>
        ImageSource ActionImageSource { get; }

        /// <summary>
        /// Is the attention arrow visible.
        /// ie. Closed accordian = down arrow icon
        ///     Open accordian = up arrow icon
        /// </summary>
        bool AttentionImageIsVisible { get; }

        /// <summary>
        /// The arrow icon indicating the user should interact with this list item.
        /// Right hand side, typically black down arrow for closed, up arrow for expanded
        /// </summary>
        ImageSource AttentionImageSource { get; }

        /// <summary>
        /// Title of the list item
        /// </summary>
        string Title { get; }
    }
}
