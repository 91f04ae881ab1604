using Welrodex.Models.ContentDatabase;

namespace Welrodex.Models.Navigation;

/// <summary>
/// Represents data for navigating to a Standard Content Page.
/// </summary>
public class NavigationParameter
{
    /// <summary>
    /// The title of the page to navigate to.
    /// </summary>
    /// <example>
    /// "Futher Information on Chief Petty Officer"
    /// </example>
    public string? ContentPageTitle { get; set; }

    /// <summary>
    /// A value indicating whether the new page should be rendered modally.
    /// </summary>
    public bool ModalPage { get; set; }

    /// <summary>
    /// A value indicating whether the new page should be rendered with a fresh navigation stack.
    /// </summary>
    public bool PushToRoot { get; set; }

    /// <summary>
    /// The location of the content tutorial to display on the next page, if applicable.
    /// </summary>
    public string? ContentTutorialLocation { get; set; }
    
    /// <summary>
    /// The link that owns the content of the page to navigate to.
    /// </summary>
    public Link? OwnerLink { get; set; }
    
    /// <summary>
    /// A value indicating whether to check the TeldeNor database for more information.
    /// </summary>
    public bool CheckTeldeNorDatabase { get; init; }
    
    /// <summary>
    /// A value indicating whether to hide the Course Navigation tray on the subsequent content page.
    /// </summary>
    public bool HideCourseNavigation { get; set; }
}
