/*
 * Exception for application setting errors. When a constructor receives a null message, it falls
 * back to the fixed DefaultMessage text.
 */
using System;

namespace Welrodex.Exceptions;

public class ApplicationSettingException : Exception
{
    private const string DefaultMessage = "Unable to connect to the requested database.";

    public ApplicationSettingException() : base(DefaultMessage)
    {
    }

    public ApplicationSettingException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// A null message becomes DefaultMessage, a blank line, and the word "InnerException", followed
    /// directly by inner's ToString output.
    /// </summary>
    public ApplicationSettingException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
