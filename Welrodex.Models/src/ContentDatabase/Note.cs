/*
 * Maps one Notes table row through sqlite-net: an HTML string and a source string, with Guids for
 * the note itself, a target and a role.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("Notes")]
    public sealed class Note
    {
        [PrimaryKey, Column("NotesId")]
        public Guid NotesId { get; set; }
        [Column("NotesSource")]
        public string NotesSource { get; set; }
        [Column("NotesTargetId")]
        public Guid NotesTargetId { get; set; }
        [Column("NotesHtml")]
        public string NotesHtml { get; set; }
        [Column("NotesRoleId")]
        public Guid NotesRoleId { get; set; }
        public Note() { }
    }
}
