/*
 * Decides how the WebView handles each navigation and resource request, using the scheme that
 * UrlActionParserUtility reports for the URL. Share URLs open the platform share sheet for the
 * URL's local path. Schemes listed among the Protocol string constants, and any URL that starts
 * with "http", go to the client handler on a background task. Every other URL loads in the view
 * itself.
 */
using Android.Webkit;
using Welrodex.Utilities;

namespace Welrodex.Controls.ContentWebView;

public class ContentWebViewClient : WebViewClient
{
    /// <summary>
    /// This handler receives every intercepted custom or http URL. It is set once, by the
    /// constructor.
    /// </summary>
    private IContentWebViewClientHandler _clientHandler;

    public ContentWebViewClient(IContentWebViewClientHandler clientHandler)
    {
        _clientHandler = clientHandler;
    }
    
    /// <summary>
    /// Without an argument, the client creates a fresh ContentWebViewClientHandler.
    /// </summary>
    public ContentWebViewClient() : this(new ContentWebViewClientHandler())
    {
    }

    public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, IWebResourceRequest request)
    {
        var rawUrl = request?.Url?.ToString();
        // Returning false lets the WebView load the request itself when there is no view or no
        // URL.
        if (view == null || string.IsNullOrWhiteSpace(rawUrl))
        {
            return false;
        }

        var parser = new UrlActionParserUtility(rawUrl);

        if (IsCustomRequest(parser.RequestedProtocol))
        {
            // This check sits inside the custom-scheme branch, so a share URL is caught here only
            // if "share" is one of the Protocol constants. ShouldInterceptRequest checks for share
            // without that condition.
            if (IsShareRequest(parser.RequestedProtocol))
            {
                MainThread.BeginInvokeOnMainThread(() => ShareFromUrl(rawUrl));
                return true;
            }

            // The task is fire-and-forget. Returning true right away cancels the WebView's own
            // navigation, the handler's bool result is discarded, and failures are only written to
            // the console.
            _ = Task.Run(async () =>
            {
                try
                {
                    await _clientHandler.InterceptClientRequest(rawUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error processing custom protocol: " + ex.Message);
                    Console.WriteLine("Stack trace: " + ex.StackTrace);
                }
            });

            return true;
        }

        if (rawUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
        {
            _ = Task.Run(async () =>
            {
                try
                {
                    await _clientHandler.InterceptClientRequest(rawUrl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error processing HTTP request: " + ex.Message);
                    Console.WriteLine("Stack trace: " + ex.StackTrace);
                }
            });

            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Android calls this off the UI thread, which is why the share call is queued onto the main
    /// thread.
    /// </summary>
    public override WebResourceResponse? ShouldInterceptRequest(global::Android.Webkit.WebView view, IWebResourceRequest request)
    {
        var rawUrl = request?.Url?.ToString();
         if (view == null || string.IsNullOrWhiteSpace(rawUrl))
         {
             return null;
         }

        var parser = new UrlActionParserUtility(rawUrl);

        if (IsShareRequest(parser.RequestedProtocol))
        {
            MainThread.BeginInvokeOnMainThread(() => ShareFromUrl(rawUrl));
            // Returning an empty text/plain response with null data stops the WebView from
            // fetching the share URL itself.
            return new WebResourceResponse("text/plain", "UTF-8", null);
        }

        return base.ShouldInterceptRequest(view, request);
    }
    private static readonly HashSet<string> CustomProtocols = LoadCustomProtocols();

    private static bool IsCustomRequest(string? protocol)
    {
        // The HashSet uses the default ordinal, case-sensitive comparer, so "Share" does not match
        // a "share" constant. IsShareRequest ignores case.
        return !string.IsNullOrWhiteSpace(protocol) && CustomProtocols.Contains(protocol);
    }

    private static bool IsShareRequest(string? protocol)
    {
        return string.Equals(protocol, "share", StringComparison.OrdinalIgnoreCase);
    }

    private static async void ShareFromUrl(string url)
    {
        try
        {
            var shareRequest = new Microsoft.Maui.ApplicationModel.DataTransfer.ShareFileRequest
            {
                Title = "Share",
                File = new Microsoft.Maui.ApplicationModel.DataTransfer.ShareFile(new Uri(url).LocalPath)
            };

            await Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(shareRequest);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error sharing URL: " + ex.Message);
        }
    }

    private static HashSet<string> LoadCustomProtocols()
    {
        var values = new HashSet<string>();

        // With Static and FlattenHierarchy, the reflection also returns public static fields
        // inherited from base types, and const fields are included.
        foreach (var field in typeof(Welrodex.Constants.Protocol).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy))
        {
            if (field.FieldType != typeof(string))
            {
                continue;
            }

            if (field.GetValue(null) is not string value)
            {
                continue;
            }

            // Skipping "file" keeps file URLs out of the custom set, so they fall through to
            // normal loading.
            if (string.IsNullOrWhiteSpace(value) || value == "file")
            {
                continue;
            }

            values.Add(value);
        }

        return values;
    }
}
