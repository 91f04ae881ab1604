/*
 * General installation failure exception. A null message in any constructor is replaced by
 * DefaultMessage.
 */
using System;

namespace Welrodex.Exceptions;

public class InstallException : Exception
{
    private const string DefaultMessage = "An error occured during installation.";

    public InstallException() : base(DefaultMessage)
    {
    }

    public InstallException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// When message is null, Message reads DefaultMessage, a blank line, "InnerException", then
    /// inner.ToString().
    /// </summary>
    public InstallException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
