using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Models.Generic;

/// <summary>
/// The entries of a glossary that start with one letter.
/// </summary>
public sealed class GlossaryEntryGroup : ObservableCollection<GlossaryEntry>
{
    public string Letter { get; set; }

    public GlossaryEntryGroup(IEnumerable<GlossaryEntry> collection) : base(collection) { }
}
