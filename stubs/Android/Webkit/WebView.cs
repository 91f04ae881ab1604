// Stand-in for Android.Webkit.WebView (no Android workload here): the platform web view a WebViewClient is asked about; it keeps its clients and settings, and a load ends, on the main looper, with the client's OnPageFinished as on Android.
using Android.Content;
using Android.OS;

namespace Android.Webkit;

public class WebView : Android.Views.ViewGroup
{
    public WebView()
    {
    }

    public WebView(Context context)
        : base(context)
    {
    }

    public WebSettings Settings { get; } = new();

    public WebViewClient WebViewClient { get; private set; } = new();

    public WebChromeClient WebChromeClient { get; private set; }

    /// <summary>The URL loaded last (for HTML loaded as data, its history URL or base URL).</summary>
    public string Url { get; private set; }

    /// <summary>The HTML loaded last as data, or null after a URL load.</summary>
    public string Data { get; private set; }

    public int ContentHeight { get; set; }

    public void SetWebViewClient(WebViewClient client) => WebViewClient = client ?? new WebViewClient();

    public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

    public void LoadUrl(string url)
    {
        Data = null;
        Load(url);
    }

    public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
    {
        Data = data;
        Load(historyUrl ?? baseUrl ?? "about:blank");
    }

    public void Reload() => Load(Url);

    public void StopLoading()
    {
    }

    public void ClearCache(bool includeDiskFiles)
    {
    }

    public void ClearFormData()
    {
    }

    void Load(string url)
    {
        Url = url;
        if (url != null)
            new Handler(Looper.MainLooper).Post(() => WebViewClient.OnPageFinished(this, url));
    }
}

public class WebSettings : Java.Lang.Object
{
    public enum RenderPriority
    {
        Normal,
        High,
        Low
    }

    public bool JavaScriptEnabled { get; set; }

    public bool AllowFileAccess { get; set; } = true;

    public bool AllowFileAccessFromFileURLs { get; set; }

    public bool AllowUniversalAccessFromFileURLs { get; set; }

    public bool LoadWithOverviewMode { get; set; }

    public bool UseWideViewPort { get; set; }

    public bool DomStorageEnabled { get; set; }

    public bool MediaPlaybackRequiresUserGesture { get; set; } = true;

    public RenderPriority Priority { get; private set; }

    public void SetRenderPriority(RenderPriority priority) => Priority = priority;
}

public class WebStorage : Java.Lang.Object
{
    public static WebStorage Instance { get; } = new();

    public void DeleteAllData()
    {
    }
}
