// Stand-in for Android.Webkit.WebView (no Android workload here): the platform web view a WebViewClient is asked about.
namespace Android.Webkit;

public class WebView
{
}
