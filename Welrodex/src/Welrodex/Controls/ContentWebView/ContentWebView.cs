/*
 * The app's web view for content pages. Its ClientHandler takes the link taps the page intercepts
 * (custom protocols, http); on Android a ContentWebViewClient built with that handler does the same
 * for the platform web view. The newest web view registers itself with the handler as the current
 * one, whose navigation, source and scripts the handler's actions use.
 */
using Welrodex.Constants;

namespace Welrodex.Controls.ContentWebView;

public class ContentWebView : WebView
{
    public ContentWebView()
    {
        // ReSharper disable once VirtualMemberCallInConstructor
        ClientHandler.AssignContentWebView(this);
    }

    /// <summary>
    /// The handler for requests made from this web view; each access creates one (its assigned
    /// web views are shared by all handlers).
    /// </summary>
    public virtual IContentWebViewClientHandler ClientHandler => new ContentWebViewClientHandler();

    /// <summary>
    /// Runs an action on the UI thread.
    /// </summary>
    public static void InvokeOnUIThread(Action action) => MainThread.BeginInvokeOnMainThread(action);

    /// <summary>
    /// Runs a script in the page without waiting for a result (iOS through Eval).
    /// </summary>
    public string EvaluateJsOnWebView(string js)
    {
        if (BuildConditions.IosBuild)
        {
            Eval(js);
        }
        else
        {
            _ = EvaluateJavaScriptAsync(js);
        }

        return string.Empty;
    }
}
