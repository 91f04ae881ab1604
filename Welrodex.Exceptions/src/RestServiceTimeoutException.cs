/*
 * Timeout exception that derives directly from Exception. Because it does not derive from
 * RestServiceException, a catch for that type will not catch it.
 */
using System;

namespace Welrodex.Exceptions;

public class RestServiceTimeoutException : Exception
{
    private const string DefaultMessage = "RestService has timed out.";

    public RestServiceTimeoutException() : base(DefaultMessage)
    {
    }

    public RestServiceTimeoutException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// A null message composes DefaultMessage with the inner exception's text, and inner is also
    /// kept as InnerException.
    /// </summary>
    public RestServiceTimeoutException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
