using System;
using System.Runtime.CompilerServices;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A GlossaryEntry is a model that represents a term in a Glossary, which consists of a term and a definition; each entry has a unique
    /// ID and is associated with a parent glossary by referring to the parent glossary's unique ID.
    /// </summary>
    public class GlossaryEntry
    {
        [SQLite.PrimaryKey]
        public Guid GlossaryEntryId { get; set; }

        public Guid GlossaryEntryGlossaryId { get; set; }

        public string GlossaryEntryTerm { get; set; }
        public string GlossaryEntryTermDefinition { get; set; }

    }
}
