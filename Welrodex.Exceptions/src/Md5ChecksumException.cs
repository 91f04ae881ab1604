/*
 * Exception for a checksum mismatch that carries both checksum strings, so a handler can report
 * them. The strings are stored as passed, and no comparison happens in this type.
 */
using System;

namespace Welrodex.Exceptions;

public class Md5ChecksumException : Exception
{
    private const string DefaultMessage = "The local file checksum does not match the given test file checksum.";

    /// <summary>
    /// Checksum string for the local file, set from the caller's argument.
    /// </summary>
    public string LocalSignature { get; set; }
    /// <summary>
    /// Checksum string the local one was checked against, set from the caller's argument.
    /// </summary>
    public string TestSignature { get; set; }

    public Md5ChecksumException(string localSignature, string testSignature) : base(DefaultMessage)
    {
        LocalSignature = localSignature;
        TestSignature = testSignature;
    }

    public Md5ChecksumException(string message, string localSignature, string testSignature) : base(message ?? DefaultMessage)
    {
        LocalSignature = localSignature;
        TestSignature = testSignature;
    }

    /// <summary>
    /// Parameter order is message, inner, localSignature, testSignature. A null message embeds
    /// inner's text after DefaultMessage.
    /// </summary>
    public Md5ChecksumException(string message, Exception inner, string localSignature, string testSignature) : base(message ?? $"{DefaultMessage}\n\nInnerException{inner}", inner)
    {
        LocalSignature = localSignature;
        TestSignature = testSignature;
    }
}
