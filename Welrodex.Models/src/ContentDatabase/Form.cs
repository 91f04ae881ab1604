/*
 * Maps a Form table row: a Guid key, a name, and two template source strings, one for the form and
 * one for its PDF.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Form")]
public sealed class Form
{
    [PrimaryKey, Column("FormId")]
    public Guid FormId { get; set; }

    [Column("FormName")]
    public string FormName { get; set; }

    [Column("FormTemplateSource")]
    public string FormTemplateSource { get; set; }

    [Column("FormPdfTemplateSource")]
    public string FormPdfTemplateSource { get; set; }
}
