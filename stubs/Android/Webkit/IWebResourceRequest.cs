// Stand-in for Android.Webkit.IWebResourceRequest (no Android workload here): a web view's request; the app reads its Url.
namespace Android.Webkit;

public interface IWebResourceRequest
{
    Android.Net.Uri? Url { get; }
}
