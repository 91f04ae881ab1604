/*
 * Maps a code letter to a CareerAreaCategory, ignoring case and surrounding whitespace; null or
 * empty input throws.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class CareerAreaCategoryUtility
    {
        public static CareerAreaCategory Parse(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                throw new EnumerationParseException("Failed to parse CareerAreaCategory due to a null or empty string");
            }

            // Only "O" gives Officer; "E", unknown codes and whitespace-only input such as " "
            // (trimmed to empty) all fall back to Enlisted.
            return target.ToUpper().Trim() switch
            {
                "E" => CareerAreaCategory.Enlisted,
                "O" => CareerAreaCategory.Officer,
                _ => CareerAreaCategory.Enlisted
            };
        }
    }
}
