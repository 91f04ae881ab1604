/*
 * Exception for an item that fails validation. It has three constructors, and null messages fall
 * back to DefaultMessage.
 */
using System;

namespace Welrodex.Exceptions;

public class InvalidItemException : Exception
{
    private const string DefaultMessage = "An error occurred during the validation of the requested item.";

    public InvalidItemException() : base(DefaultMessage)
    {
    }

    public InvalidItemException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// When message is null, DefaultMessage is used followed by two newlines and the inner
    /// exception's full string form.
    /// </summary>
    public InvalidItemException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
