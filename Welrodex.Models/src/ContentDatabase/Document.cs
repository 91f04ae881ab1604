/*
 * A row of the Document table: a document's display name, file name, extension and location, keyed
 * by DocumentId. Unlike the other rows here, the class is not sealed.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Document")]
public class Document
{
    [PrimaryKey, Column("DocumentId")]
    public Guid DocumentId { get; set; }

    [Column("DocumentDisplayName")]
    public string DocumentDisplayName { get; set; }

    [Column("DocumentFileName")]
    public string DocumentFileName { get; set; }

    [Column("DocumentExtension")]
    public string DocumentExtension { get; set; }

    [Column("DocumentLocation")]
    public string DocumentLocation { get; set; }
}
