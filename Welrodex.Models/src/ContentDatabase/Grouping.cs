/*
 * Maps a Grouping table row: a Guid key and one boolean flag, GroupingHideUngroupedItems.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Grouping")]
public sealed class Grouping
{
    [PrimaryKey, Column("GroupingId")]
    public Guid GroupingId { get; set; }

    [Column("GroupingHideUngroupedItems")]
    public bool GroupingHideUngroupedItems { get; set; }
}
