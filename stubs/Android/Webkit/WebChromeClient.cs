// Stand-in for Android.Webkit.WebChromeClient and JsResult (Mono.Android, no Android workload here): a web view's full-screen views and JavaScript dialogs.
namespace Android.Webkit;

public class WebChromeClient : Java.Lang.Object
{
    public interface ICustomViewCallback
    {
        void OnCustomViewHidden();
    }

    public virtual void OnShowCustomView(Android.Views.View view, ICustomViewCallback callback)
    {
    }

    public virtual void OnHideCustomView()
    {
    }

    /// <summary>Returns whether the client shows the confirm dialog itself; the web view then waits for the result.</summary>
    public virtual bool OnJsConfirm(WebView view, string url, string message, JsResult result) => false;
}

public class JsResult : Java.Lang.Object
{
    /// <summary>The user's answer: null until given.</summary>
    public bool? Confirmed { get; private set; }

    public void Confirm() => Confirmed = true;

    public void Cancel() => Confirmed = false;
}
