/*
 * Contract for a host's certificate details: its hash and public key, each as bytes and as a
 * string.
 */
namespace WELRODEX.Abstractions
{
    public interface ICertificate
    {
        string Host { get; }

        byte[] Hash { get; }

        string HashString { get; }
        byte[] PublicKey { get; }
        string PublicKeyString { get; }
    }
}
