/*
 * Exception for a downloaded file that failed validation. It keeps the file's title and a path
 * next to the message, and every constructor requires both.
 */
using System;

namespace Welrodex.Exceptions;

public class EmcmsObjectValidationException : Exception
{
    private const string DefaultMessage = "An error occurred during the validation of the downloaded file";

    /// <summary>
    /// Both properties are set by each constructor exactly as given; no check is made on either
    /// value.
    /// </summary>
    public string FileTitle { get; set; }
    public string Path { get; set; }

    public EmcmsObjectValidationException(string fileTitle, string path) : base(DefaultMessage)
    {
        FileTitle = fileTitle;
        Path = path;
    }

    public EmcmsObjectValidationException(string message, string fileTitle, string path) : base(message ?? DefaultMessage)
    {
        FileTitle = fileTitle;
        Path = path;
    }

    /// <summary>
    /// Parameter order is message, inner, fileTitle, path. A null message produces DefaultMessage
    /// followed by the inner exception's text.
    /// </summary>
    public EmcmsObjectValidationException(string message, Exception inner, string fileTitle, string path) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
        FileTitle = fileTitle;
        Path = path;
    }
}
