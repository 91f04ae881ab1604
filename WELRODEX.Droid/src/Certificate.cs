// A certificate a web view could not verify, as the app's trust callback sees it: the host of the page, the SHA-256 hash of the certificate and its public key.
using System;
using System.Linq;
using System.Security.Cryptography;
using Android.Net.Http;
using WELRODEX.Abstractions;

namespace WELRODEX.Droid
{
    public class Certificate : ICertificate
    {
        public Certificate(string url, SslCertificate certificate)
        {
            Host = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : url;
            var encoded = certificate?.X509Certificate?.GetEncoded() ?? new byte[0];
            using (var sha256 = SHA256.Create())
                Hash = sha256.ComputeHash(encoded);
            PublicKey = certificate?.X509Certificate?.PublicKey?.GetEncoded() ?? new byte[0];
        }

        public string Host { get; }

        public byte[] Hash { get; }

        public string HashString => ToHex(Hash);

        public byte[] PublicKey { get; }

        public string PublicKeyString => ToHex(PublicKey);

        private static string ToHex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("X2")));
    }
}
