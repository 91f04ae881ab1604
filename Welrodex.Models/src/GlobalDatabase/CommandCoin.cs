using System;
using System.Collections.Generic;
using SQLite;

namespace Welrodex.Models.GlobalDatabase;

[Table("CommandCoin")]
public sealed class CommandCoin
{
    [PrimaryKey, Column("CoinId")]
    public Guid CoinId { get; set; }

    [Column("CoinDate")]
    public string CoinDate { get; set; }

    [Column("CoinOccasion")]
    public string CoinOccasion { get; set; }

    [Column("CoinRecipient")]
    public string CoinRecipient { get; set; }

    [Column("CoinJustification")]
    public string CoinJustification { get; set; }

    [Column("CoinType")]
    public string CoinType { get; set; }

    /// <summary>
    /// The three kinds of coin, in the order of the log's tabs; CoinType holds one of them.
    /// </summary>
    public static readonly List<string> CoinTypes = new List<string> { "APF", "ORF", "Personal" };
}
