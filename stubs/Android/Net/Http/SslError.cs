// Stand-in for Android.Net.Http's SslError and SslCertificate (Mono.Android, no Android workload here): a certificate a web view could not trust, and the page that sent it.
namespace Android.Net.Http;

public class SslCertificate : Java.Lang.Object
{
    public SslCertificate(Java.Security.Cert.X509Certificate certificate)
    {
        X509Certificate = certificate;
    }

    public Java.Security.Cert.X509Certificate X509Certificate { get; }
}

public class SslError : Java.Lang.Object
{
    public SslError(int error, SslCertificate certificate, string url)
    {
        PrimaryError = error;
        Certificate = certificate;
        Url = url;
    }

    public int PrimaryError { get; }

    public SslCertificate Certificate { get; }

    public string Url { get; }
}
