/*
 * Has two career area types; InDemand and MOCByCareerArea are aliases sharing their values.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum CareerAreaType
{
    Credential = 0,
    Moc = 1,
    InDemand = Credential,
    MOCByCareerArea = Moc
}
