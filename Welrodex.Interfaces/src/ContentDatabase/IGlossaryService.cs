/*
 * Declares asynchronous glossary reads: a Glossary by id, its entries grouped as
 * GlossaryEntryGroup values, and the one group for a given character.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IGlossaryService
    {
        Task<Glossary> GetGlossaryAsync(Guid glossaryId);

        Task<IEnumerable<GlossaryEntryGroup>> GetGroupedEntriesForGlossaryIdAsync(Guid glossaryId);

        Task<GlossaryEntryGroup> GetGlossaryEntryGroupByGlossaryIdAndCharacterAsync(Guid glossaryId, char character);
    }
}
