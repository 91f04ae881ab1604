/*
 * Exception for a cancelled install that also records the file title. Unlike CancelException, it
 * has no parameterless constructor.
 */
using System;

namespace Welrodex.Exceptions;

public class InstallCancelledException : Exception
{
    private const string DefaultMessage = "User cancelled the install operation";

    public string FileTitle { get; set; }

    public InstallCancelledException(string fileTitle) : base(DefaultMessage)
    {
        FileTitle = fileTitle;
    }

    /// <summary>
    /// The first string is the message and the second is the title; a null message falls back to
    /// DefaultMessage.
    /// </summary>
    public InstallCancelledException(string message, string fileTitle) : base(message ?? DefaultMessage)
    {
        FileTitle = fileTitle;
    }

    /// <summary>
    /// The title is stored separately and is not included in the composed message.
    /// </summary>
    public InstallCancelledException(string message, Exception inner, string fileTitle) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
        FileTitle = fileTitle;
    }
}
