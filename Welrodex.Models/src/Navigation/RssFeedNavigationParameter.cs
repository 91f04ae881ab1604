namespace Welrodex.Models.Navigation;

/// <summary>
/// Represents navigation data for an RSS feed page, including whether to show the feed's images.
/// </summary>
public class RssFeedNavigationParameter : NavigationParameter
{
    /// <summary>
    /// A value indicating whether to show the images of the RSS feed.
    /// </summary>
    public bool ShowFeedImages { get; set; }
}
