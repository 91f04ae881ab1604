/*
 * Lists document kinds 0 to 3; RatingInfo is an alias for Info.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum TeldeNorDocumentType
{
    Info = 0,
    Ladr = 1,
    Jst = 2,
    Bib = 3,
    RatingInfo = Info
}
