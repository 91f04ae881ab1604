/*
 * A row of the Category table as sqlite-net maps it: its title, order, image URL and flags for
 * expanding, hiding, auto-launch and locking after completion. RootLinks and
 * CategoryActionIconImage carry [Ignore], so they live only in memory and are never read from or
 * written to the table.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Category")]
public sealed class Category
{
    [PrimaryKey, Column("CategoryId")]
    public Guid CategoryId { get; set; }

    [Column("CategoryTitle")]
    public string CategoryTitle { get; set; }

    [Column("CategoryOrder")]
    public int CategoryOrder { get; set; }

    [Column("CategoryImageUrl")]
    public string CategoryImageUrl { get; set; }

    [Column("CategoryIsExpandable")]
    public bool CategoryIsExpandable { get; set; }

    [Column("CategoryHideGlobally")]
    public bool CategoryHideGlobally { get; set; }

    [Column("CategoryAutoLaunch")]
    public bool CategoryAutoLaunch { get; set; }

    [Column("CategoryLockAfterCompletion")]
    public bool CategoryLockAfterCompletion { get; set; }

    /// <summary>
    /// Filled in by the category service: the category's visible links and the icon shown for them.
    /// </summary>
    [Ignore]
    public List<Link> RootLinks { get; set; }

    [Ignore]
    public string CategoryActionIconImage { get; set; }
}
