using System;
using SQLite;

namespace Welrodex.Models.GlobalDatabase;

[Table("FormValue")]
public sealed class FormValue
{
    [PrimaryKey, Column("FormValueId")]
    public Guid FormValueId { get; set; } = Guid.NewGuid();

    [Column("FormInstanceId")]
    public Guid FormInstanceId { get; set; }

    [Column("QuestionId")]
    public string QuestionId { get; set; }

    [Column("Value")]
    public string Value { get; set; }

    [Column("Type")]
    public FormValueType Type { get; set; }

    /// <summary>
    /// Stored and serialized as its number: Image and Barcode values hold JSON, Photo values a file
    /// path.
    /// </summary>
    public enum FormValueType
    {
        Text,
        Image,
        Barcode,
        Photo
    }
}
