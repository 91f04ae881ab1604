/*
 * Has two credential kinds: certification (0) and federal license (1).
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum CredentialType
{
    Certification = 0,
    FederalLicense = 1
}
