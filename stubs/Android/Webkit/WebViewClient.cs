// Stand-in for Android.Webkit.WebViewClient (no Android workload here): by default a web view loads every URL itself; the request overloads fall back to the URL ones, as Android's do.
using Android.Net.Http;

namespace Android.Webkit;

public class WebViewClient : Java.Lang.Object
{
    public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request?.Url?.ToString());

    [Obsolete("use the IWebResourceRequest overload")]
    public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

    public virtual WebResourceResponse? ShouldInterceptRequest(WebView view, IWebResourceRequest request) => ShouldInterceptRequest(view, request?.Url?.ToString());

    [Obsolete("use the IWebResourceRequest overload")]
    public virtual WebResourceResponse? ShouldInterceptRequest(WebView view, string url) => null;

    public virtual void OnPageFinished(WebView view, string url)
    {
    }

    [Obsolete("use the IWebResourceRequest overload")]
    public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
    {
    }

    public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
    {
    }

    public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error) => handler.Cancel();
}

public enum ClientError
{
    Unknown = -1,
    HostLookup = -2,
    Connect = -6,
    Timeout = -8,
    FileNotFound = -14
}

public class WebResourceError : Java.Lang.Object
{
    public WebResourceError(ClientError errorCode, string description)
    {
        ErrorCode = errorCode;
        Description = description;
    }

    public ClientError ErrorCode { get; }

    public string Description { get; }
}

public class SslErrorHandler : Java.Lang.Object
{
    /// <summary>Whether the page may load despite the certificate: null until the client answers.</summary>
    public bool? Proceeded { get; private set; }

    public void Proceed() => Proceeded = true;

    public void Cancel() => Proceeded = false;
}
