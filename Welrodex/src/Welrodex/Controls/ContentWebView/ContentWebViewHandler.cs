/*
 * A WebViewHandler subclass whose empty constructor adds nothing to the base.
 */
using Microsoft.Maui.Handlers;
using Android.Webkit;
using Welrodex.Constants;

namespace Welrodex.Controls.ContentWebView;

public class ContentWebViewHandler : WebViewHandler
{
    public ContentWebViewHandler()
    {
    }
}
