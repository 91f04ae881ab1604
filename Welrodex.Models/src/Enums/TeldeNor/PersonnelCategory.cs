/*
 * Lists personnel categories as enlisted, officer or both, numbered 0 to 2.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum PersonnelCategory
{
    Enlisted = 0,
    Officer = 1,
    Both = 2
}
