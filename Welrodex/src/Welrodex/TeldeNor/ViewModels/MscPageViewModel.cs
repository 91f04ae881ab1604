/*
 * Gives an Msc's description as plain text with its HTML tags removed.
 */
using System.Text.RegularExpressions;
using Welrodex.Models.TeldeNor.Msc;
using Welrodex.ViewModels;


namespace Welrodex.TeldeNor.ViewModels;

public partial class MscPageViewModel : ViewModelBase
{
    public required Msc Msc { get; set; }

    public string Description
    {
        get
        {
            if (Msc.Description == null)
                return string.Empty;
            return HtmlTagRegex().Replace(Msc.Description, string.Empty);
        }
    }

    /// <summary>
    /// The lazy pattern removes each tag on its own, so "&lt;b&gt;Hi&lt;/b&gt;" becomes "Hi". A
    /// null description returns an empty string.
    /// </summary>
    [GeneratedRegex("<.*?>")]
    private static partial Regex HtmlTagRegex();
}
