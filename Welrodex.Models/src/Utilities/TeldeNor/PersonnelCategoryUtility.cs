/*
 * Maps a code letter to a PersonnelCategory, ignoring case and surrounding whitespace: "E" gives
 * Enlisted and "O" gives Officer. Null or empty input throws, while "B", unknown codes and
 * whitespace-only input give Both.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class PersonnelCategoryUtility
    {
        public static PersonnelCategory Parse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new EnumerationParseException("Failed to parse PersonnelCategory due to a null or empty string");
            }

            return str.ToUpper().Trim() switch
            {
                "E" => PersonnelCategory.Enlisted,
                "O" => PersonnelCategory.Officer,
                "B" => PersonnelCategory.Both,
                _ => PersonnelCategory.Both
            };
        }
    }
}
