// Stand-in for Android.Webkit.WebViewClient (no Android workload here): by default a web view loads every URL itself.
namespace Android.Webkit;

public class WebViewClient
{
    public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

    public virtual WebResourceResponse? ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
}
