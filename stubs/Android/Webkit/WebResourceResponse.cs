// Stand-in for Android.Webkit.WebResourceResponse (no Android workload here): the response a web view client returns in place of loading a request.
namespace Android.Webkit;

public class WebResourceResponse
{
    public WebResourceResponse(string? mimeType, string? encoding, Stream? data)
    {
        MimeType = mimeType;
        Encoding = encoding;
        Data = data;
    }

    public string? MimeType { get; }

    public string? Encoding { get; }

    public Stream? Data { get; }
}
