using System;

namespace Welrodex.Models.Generic;

/// <summary>
/// One entry of an RSS feed as the feed page lists it.
/// </summary>
public sealed class RssItem
{
    public string Title { get; set; }

    public string Summary { get; set; }

    public string PublishDate { get; set; }

    public string Authors { get; set; }

    public string Categories { get; set; }

    public string Contributors { get; set; }

    public string Copyright { get; set; }

    public Uri Links { get; set; }

    public bool HasImage { get; set; }

    public string ImageSource { get; set; }
}
