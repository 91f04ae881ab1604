/*
 * Numbers MOC kinds 0 to 3; Rate is the default value.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum MocType
{
    Rate = 0,
    Designator = 1,
    Duty = 2,
    Job = 3
}
