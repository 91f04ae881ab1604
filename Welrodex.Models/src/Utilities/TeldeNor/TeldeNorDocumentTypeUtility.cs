/*
 * Maps a word to a TeldeNorDocumentType, ignoring case and surrounding whitespace: INFO, LADR and
 * JST match their members. Null or empty input throws, while any other text, including whitespace
 * only, falls back to Info.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class TeldeNorDocumentTypeUtility
    {
        public static TeldeNorDocumentType Parse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new EnumerationParseException("Failed to parse TeldeNorDocumentType due to a null or empty string");
            }

            return str.ToUpper().Trim() switch
            {
                "INFO" => TeldeNorDocumentType.Info,
                "LADR" => TeldeNorDocumentType.Ladr,
                "JST" => TeldeNorDocumentType.Jst,
                _ => TeldeNorDocumentType.Info
            };
        }
    }
}
