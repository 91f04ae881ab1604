// Stand-in for Java.Security's keys and certificates (Mono.Android, no Android workload here): an X.509 certificate's encoded form and public key.
using System.Security.Cryptography.X509Certificates;

namespace Java.Security
{
    public interface IPublicKey
    {
        byte[] GetEncoded();
    }
}

namespace Java.Security.Cert
{
    public class X509Certificate : Java.Lang.Object
    {
        readonly X509Certificate2 certificate;

        public X509Certificate(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        public Java.Security.IPublicKey PublicKey => new Key(certificate.PublicKey.ExportSubjectPublicKeyInfo());

        public byte[] GetEncoded() => certificate.RawData;

        sealed class Key(byte[] encoded) : Java.Security.IPublicKey
        {
            public byte[] GetEncoded() => encoded;
        }
    }
}
