/*
 * Exception for a failed download. It carries only a message and an optional inner exception, and
 * a null message becomes DefaultMessage.
 */
using System;

namespace Welrodex.Exceptions;

public class DownloadException : Exception
{
    private const string DefaultMessage = "Download failed.";

    public DownloadException() : base(DefaultMessage)
    {
    }

    public DownloadException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// When message is null, inner's string form is folded into Message after DefaultMessage and a
    /// blank line.
    /// </summary>
    public DownloadException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
