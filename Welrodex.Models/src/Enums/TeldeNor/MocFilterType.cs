/*
 * Numbers MOC filter kinds from 1, so default zero names none.
 */
namespace Welrodex.Models.Enums.TeldeNor
{
    public enum MocFilterType
    {
        Designator = 1,
        Rate = 2,
        DutyEnlisted = 3,
        DutyOfficer = 4,
        DutyBoth = 5,
        Job = 6
    }
}
