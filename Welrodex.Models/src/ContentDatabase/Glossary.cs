/*
 * Maps a Glossary table row that holds only its Guid key.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Glossary")]
public sealed class Glossary
{
    [PrimaryKey, Column("GlossaryId")]
    public Guid GlossaryId { get; set; }
}
