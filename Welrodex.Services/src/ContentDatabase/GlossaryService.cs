/*
 * Reads a glossary and its entries from the content database and arranges the entries into letter
 * groups for an index view. The entries of one glossary are sorted by term, ignoring case, and
 * grouped by the upper-cased first non-space character of the term. The per-letter lookup rebuilds
 * the whole grouping and picks one group from it. With no connection the methods return null or an
 * empty list.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;

namespace Welrodex.Services.ContentDatabase;

/// <summary>
/// A glossary's entries, grouped by the first letter of their term (e.g. "Anchor" and "Apex" under "A").
/// </summary>
public class GlossaryService(
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IGlossaryService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<Glossary> GetGlossaryAsync(Guid glossaryId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        return await db.Table<Glossary>()
            .FirstOrDefaultAsync(glossary => glossary.GlossaryId == glossaryId);
    }

    public async Task<IEnumerable<GlossaryEntryGroup>> GetGroupedEntriesForGlossaryIdAsync(Guid glossaryId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return [];
        }

        var entries = await db.Table<GlossaryEntry>()
            .Where(entry => entry.GlossaryEntryGlossaryId == glossaryId)
            .ToListAsync();

        // Sorting before grouping keeps the terms in order inside each group, and GroupBy keeps
        // first-appearance order, so the groups follow the order of their first sorted term.
        return entries
            .OrderBy(entry => entry.GlossaryEntryTerm, StringComparer.OrdinalIgnoreCase)
            .GroupBy(entry => GetLetter(entry.GlossaryEntryTerm))
            .Select(group => new GlossaryEntryGroup(group) { Letter = group.Key })
            .ToList();
    }

    public async Task<GlossaryEntryGroup> GetGlossaryEntryGroupByGlossaryIdAndCharacterAsync(Guid glossaryId, char character)
    {
        // Upper-casing the character lets 'a' find the group keyed "A".
        var letter = char.ToUpperInvariant(character).ToString();

        return (await GetGroupedEntriesForGlossaryIdAsync(glossaryId))
            .FirstOrDefault(group => group.Letter == letter);
    }

    private static string GetLetter(string term)
    {
        // A null or blank term falls into a group keyed by the empty string; for example, "  beta"
        // gives "B".
        return string.IsNullOrWhiteSpace(term) ? string.Empty : char.ToUpperInvariant(term.TrimStart()[0]).ToString();
    }
}
