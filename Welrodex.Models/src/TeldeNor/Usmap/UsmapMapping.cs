/*
 * SQLite row pairing a Usmap string with a Moc number, keyed by MappingId, which gets a new random
 * Guid per instance unless set during initialization.
 */
using System;
using SQLite;

namespace Welrodex.Models.TeldeNor.Usmap
{
    [Table("UsmapMapping")]
    public class UsmapMapping
    {
        public UsmapMapping()
        {
            
        }
        
        #region Column Properties
        
        [Column("Usmap")]
        public string Usmap { get; set; }

        [Column("Moc")]
        public int Moc { get; set; }
        #endregion

        #region Properties
        [PrimaryKey]
        [Column("MappingId")]
        public Guid MappingId { get; init; } = Guid.NewGuid();

        #endregion
    }
}
