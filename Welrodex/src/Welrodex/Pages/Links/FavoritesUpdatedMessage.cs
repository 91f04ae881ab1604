/*
 * Immutable message holding a link and a source string, both set only by the constructor.
 */
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Pages.Links;

public sealed class FavoritesUpdatedMessage
{
    public FavoritesUpdatedMessage(Link link, string source)
    {
        Link = link;
        Source = source;
    }

    public Link Link { get; }

    public string Source { get; }
}
