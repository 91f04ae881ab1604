/*
 * Maps a word to a MocType, ignoring case and surrounding whitespace: RATE, JOB, DESIGNATOR and
 * DUTY match their members. Null or empty input throws, while any other text, including whitespace
 * only, yields Rate.
 */
using Welrodex.Exceptions;
using Welrodex.Models.Enums.TeldeNor;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class MocTypeUtility
    {
        public static MocType Parse(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                throw new EnumerationParseException("Failed to parse MocType due to a null or empty string");
            }

            return target.ToUpper().Trim() switch
            {
                "RATE" => MocType.Rate,
                "JOB" => MocType.Job,
                "DESIGNATOR" => MocType.Designator,
                "DUTY" => MocType.Duty,
                _ => MocType.Rate
            };
        }
    }
}
