/*
 * Maps one Page table row through sqlite-net: a source string and a text string plus six boolean
 * flags for page behaviour, keyed by a Guid.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("Page")]
    public class Page
    {
        [PrimaryKey, Column("PageId")]
        public Guid PageId { get; set; }
        [Column("PageSource")]
        public string PageSource { get; set; }
        [Column("PageText")]
        public string PageText { get; set; }
        /// <summary>
        /// Unset flags default to false on a new instance.
        /// </summary>
        [Column("PageMarkViewedOnOpen")]
        public bool PageMarkViewedOnOpen { get; set; }
        [Column("PageLoadHomePageOnForwardAction")]
        public bool PageLoadHomePageOnForwardAction { get; set; }
        [Column("PageLoadHomePageOnBackAction")]
        public bool PageLoadHomePageOnBackAction { get; set; }
        [Column("PagePreventCertificateAuthentication")]
        public bool PagePreventCertificateAuthentication { get; set; }
        [Column("PageClearMemoryOnBackgrounded")]
        public bool PageClearMemoryOnBackgrounded { get; set; }
        [Column("PageSetHasNavigationBar")]
        public bool PageSetHasNavigationBar { get; set; }

        public Page() { }
    }
}
