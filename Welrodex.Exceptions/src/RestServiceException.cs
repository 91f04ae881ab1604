/*
 * Exception for a request the REST service failed to process; a null message is replaced by
 * DefaultMessage.
 */
using System;

namespace Welrodex.Exceptions;

public class RestServiceException : Exception
{
    private const string DefaultMessage = "RestService failed to process the request.";

    public RestServiceException() : base(DefaultMessage)
    {
    }

    public RestServiceException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// With a null message, inner's string form is appended after DefaultMessage and
    /// "\n\nInnerException".
    /// </summary>
    public RestServiceException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
