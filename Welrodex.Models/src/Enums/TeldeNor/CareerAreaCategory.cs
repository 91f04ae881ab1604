/*
 * Splits career areas into enlisted (0) and officer (1).
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum CareerAreaCategory
{
    Enlisted = 0,
    Officer = 1
}
