/*
 * Signals a parameter parse failure; the detailed message is kept only in debug builds, and other
 * builds get a generic one.
 */
using Welrodex.Constants;

namespace Welrodex.FmsCalculator.Exceptions;

public class ParameterParseException : Exception
{
    public ParameterParseException(string message) : base(BuildConditions.DebugBuild ? message : "JSON parse error.")
    {
    }
}
