// Reads glossaries and their entries, grouped by the first letter of the term.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class GlossaryLib
    {
        /// <summary>
        /// Returns the first glossary with this id, or null.
        /// </summary>
        public static async Task<Glossary> GetGlossaryAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Glossary>().Where(x => x.GlossaryId == id).FirstOrDefaultAsync();
        }

        public static async Task<ObservableCollection<GlossaryEntryGroup>> GetGroupedEntriesForGlossaryIdAsync(Guid glossaryId)
        {
            var entries = await DataAccessAsync.Instance.Table<GlossaryEntry>().Where(x => x.GlossaryEntryGlossaryId == glossaryId).ToListAsync();

            // Entries are sorted case-insensitively, then grouped by the upper-cased first
            // non-space character. GroupBy keeps the order in which keys first appear, so "apple",
            // "avocado", "Banana" give A then B. A term with a leading space, such as " zeta",
            // sorts before letters, so its Z group can come first. Blank terms share a group with
            // an empty key.
            return new ObservableCollection<GlossaryEntryGroup>(entries
                .OrderBy(e => e.GlossaryEntryTerm, StringComparer.OrdinalIgnoreCase)
                .GroupBy(e => string.IsNullOrWhiteSpace(e.GlossaryEntryTerm) ? string.Empty : char.ToUpperInvariant(e.GlossaryEntryTerm.TrimStart()[0]).ToString())
                .Select(g => new GlossaryEntryGroup(g) { Letter = g.Key }));
        }
    }
}
