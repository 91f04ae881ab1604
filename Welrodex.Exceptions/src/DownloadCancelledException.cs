/*
 * Exception for a cancelled download that records which file was involved. Every constructor needs
 * a fileTitle, so there is no parameterless form.
 */
using System;

namespace Welrodex.Exceptions;

public class DownloadCancelledException : Exception
{
    private const string DefaultMessage = "User cancelled the download operation";

    /// <summary>
    /// Settable after construction; the stored value is whatever the caller passed, null included.
    /// </summary>
    public string FileTitle { get; set; }

    public DownloadCancelledException(string fileTitle) : base(DefaultMessage)
    {
        FileTitle = fileTitle;
    }

    /// <summary>
    /// Message comes before fileTitle, so a call with two strings treats the first as the message
    /// and the second as the title.
    /// </summary>
    public DownloadCancelledException(string message, string fileTitle) : base(message ?? DefaultMessage)
    {
        FileTitle = fileTitle;
    }

    public DownloadCancelledException(string message, Exception inner, string fileTitle) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
        FileTitle = fileTitle;
    }
}
