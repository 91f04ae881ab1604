/*
 * Row model for one saved command coin, keyed by a Guid primary key. Every other field, the award
 * date included, is stored as a plain string.
 */
using System;
using SQLite;

namespace QUAVIDOR.Data.Models
{
    /// <summary>
    /// Command coin database model that stores given inputs for
    ///     command coins from given user
    /// </summary>
    public class CommandCoin
    {
        [SQLite.PrimaryKey]
        public Guid CoinId { get; set; }

        public string CoinDate { get; set; }
        public string CoinOccasion { get; set; }
        public string CoinRecipient { get; set; }
        public string CoinJustification { get; set; }
        public string CoinType { get; set; }
    }
}
