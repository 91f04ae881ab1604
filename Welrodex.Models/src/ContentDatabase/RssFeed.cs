/*
 * Maps the RSSFeed table through SQLite attributes: each row, keyed by a Guid, holds a feed link,
 * a title and two display flags.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("RSSFeed")]
public sealed class RssFeed
{
    [PrimaryKey, Column("RSSFeedId")]
    public Guid RssFeedId { get; set; }

    [Column("RSSFeedLink")]
    public string RssFeedLink { get; set; }

    [Column("RSSFeedTitle")]
    public string RssFeedTitle { get; set; }

    [Column("RSSShowChannelHeaders")]
    public bool RssShowChannelHeaders { get; set; }

    [Column("RSSShowFeedImages")]
    public bool RssShowFeedImages { get; set; }
}
