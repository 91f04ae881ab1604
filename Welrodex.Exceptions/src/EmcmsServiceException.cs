/*
 * Exception for failures talking to the server. It also serves as a base type, so catching it
 * catches subclasses such as NoAvailableAppConfigurationsException.
 */
using System;

namespace Welrodex.Exceptions;

public class EmcmsServiceException : Exception
{
    private const string DefaultMessage = "An error occured communicating with the server.";

    public EmcmsServiceException() : base(DefaultMessage)
    {
    }

    /// <summary>
    /// Protected, so outside code can only use the parameterless or wrapping constructors, while
    /// subclasses pass their own text here.
    /// </summary>
    protected EmcmsServiceException(string message) : base(message ?? DefaultMessage)
    {
    }

    public EmcmsServiceException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
