/*
 * Exception for missing storage permission, which the default text ties to downloading and
 * displaying an item. Null messages fall back to DefaultMessage.
 */
using System;

namespace Welrodex.Exceptions;

public class StoragePermissionException : Exception
{
    private const string DefaultMessage = "Storage permission is required to download and display this item.";

    public StoragePermissionException() : base(DefaultMessage)
    {
    }

    public StoragePermissionException(string message) : base(message ?? DefaultMessage)
    {
    }

    /// <summary>
    /// When message is null, Message becomes DefaultMessage, a blank line, "InnerException", then
    /// inner.ToString().
    /// </summary>
    public StoragePermissionException(string message, Exception inner) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
    }
}
