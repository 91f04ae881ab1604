/*
 * Maps a code letter to a CredentialType, ignoring case and surrounding whitespace; null or empty
 * input throws.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class CredentialTypeUtility
    {
        public static CredentialType Parse(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                throw new EnumerationParseException("Failed to parse CredentialType due to a null or empty string");
            }

            // Only "F" gives FederalLicense; "C", unknown codes and whitespace-only input all fall
            // back to Certification.
            return target.ToUpper().Trim() switch
            {
                "C" => CredentialType.Certification,
                "F" => CredentialType.FederalLicense,
                _ => CredentialType.Certification
            };
        }
    }
}
