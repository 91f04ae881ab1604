/*
 * Parses an integer string and casts it to Relation without a range check, so "7" yields an
 * unnamed value; null, empty or non-numeric input throws.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class RelationUtility
    {
        public static Relation Parse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new EnumerationParseException("Failed to parse Relation due to a null or empty string");
            }

            return int.TryParse(str, out var number) ? (Relation)number : throw new EnumerationParseException($"Relation not a valid int (1 or 2): {str}");
        }
    }
}
