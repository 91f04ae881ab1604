/*
 * Maps one row of the SQLite Email table to a class: a Guid primary key plus address, subject and
 * body text columns.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Email")]
public sealed class Email
{
    [PrimaryKey, Column("EmailId")]
    public Guid EmailId { get; set; }

    [Column("EmailAddress")]
    public string EmailAddress { get; set; }

    [Column("EmailSubject")]
    public string EmailSubject { get; set; }

    [Column("EmailBody")]
    public string EmailBody { get; set; }
}
