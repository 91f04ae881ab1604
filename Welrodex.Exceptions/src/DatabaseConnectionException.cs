/*
 * Exception for database connection failures. It has the same three-constructor shape as its
 * siblings, with DefaultMessage used for a null message.
 */
using System;

namespace Welrodex.Exceptions;

public class DatabaseConnectionException : Exception
{
    private const string DefaultMessage = "Unable to connect to the requested database.";

    public DatabaseConnectionException() : base(DefaultMessage)
    {
    }

    public DatabaseConnectionException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// With a null message, Message becomes DefaultMessage plus "\n\nInnerException" plus
    /// inner.ToString(), with no separator before the inner text.
    /// </summary>
    public DatabaseConnectionException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
