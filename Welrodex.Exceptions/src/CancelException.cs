/*
 * Exception for a cancelled install. Its three constructors mirror the other types here,
 * substituting DefaultMessage whenever the message passed in is null.
 */
using System;

namespace Welrodex.Exceptions;

public class CancelException : Exception
{
    private const string DefaultMessage = "User cancelled the install operation.";

    public CancelException() : base(DefaultMessage)
    {
    }

    public CancelException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// When message is null, inner's full string form is appended after two newlines, so the
    /// message carries its stack trace.
    /// </summary>
    public CancelException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
