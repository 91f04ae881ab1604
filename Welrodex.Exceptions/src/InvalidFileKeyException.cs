/*
 * Exception for an invalid file key. A null message gives the default text, and the wrapping form
 * can add the inner exception's string.
 */
using System;

namespace Welrodex.Exceptions;

public class InvalidFileKeyException : Exception
{
    private const string DefaultMessage = "The provided file key is invalid.";

    public InvalidFileKeyException() : base(DefaultMessage)
    {
    }

    public InvalidFileKeyException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// An explicit message leaves inner out of Message; it remains reachable only through
    /// InnerException.
    /// </summary>
    public InvalidFileKeyException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
