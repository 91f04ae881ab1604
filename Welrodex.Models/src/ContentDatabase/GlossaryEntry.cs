/*
 * Maps a GlossaryEntry table row: a Guid key, a term string and a second Guid column,
 * GlossaryEntryGlossaryId.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("GlossaryEntry")]
public sealed class GlossaryEntry
{
    [PrimaryKey, Column("GlossaryEntryId")]
    public Guid GlossaryEntryId { get; set; }

    [Column("GlossaryEntryGlossaryId")]
    public Guid GlossaryEntryGlossaryId { get; set; }

    [Column("GlossaryEntryTerm")]
    public string GlossaryEntryTerm { get; set; }
}
