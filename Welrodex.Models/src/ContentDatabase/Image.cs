/*
 * Maps an Image table row: a Guid key and one source string.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Image")]
public sealed class Image
{
    [PrimaryKey, Column("ImageId")]
    public Guid ImageId { get; set; }

    [Column("ImageSource")]
    public string ImageSource { get; set; }
}
