/*
 * Exception raised when a network connection is needed; each constructor substitutes
 * DefaultMessage for a null message.
 */
using System;

namespace Welrodex.Exceptions;

public class ConnectivityException : Exception
{
    private const string DefaultMessage = "An internet connection is required.";

    public ConnectivityException() : base(DefaultMessage)
    {
    }

    public ConnectivityException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// An explicit message is used as is, and inner is kept only as InnerException. A null message
    /// embeds inner's text in Message as well.
    /// </summary>
    public ConnectivityException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
