using System.Collections.Generic;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Models.Generic;

/// <summary>
/// The search results of one content type, listed under its name as a group header.
/// </summary>
public sealed class SearchResultsGroup : List<Link>
{
    public string GroupName { get; }

    public SearchResultsGroup(string groupName, IEnumerable<Link> links) : base(links)
    {
        GroupName = groupName;
    }
}
