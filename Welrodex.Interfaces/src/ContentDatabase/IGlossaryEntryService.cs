/*
 * Declares one asynchronous lookup of a single GlossaryEntry record by its Guid.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IGlossaryEntryService
    {
        Task<GlossaryEntry> GetGlossaryEntryAsync(Guid glossaryEntryId);
    }
}
