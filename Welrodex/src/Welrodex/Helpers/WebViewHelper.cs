namespace Welrodex.Helpers;

public static class WebViewHelper
{
    /// <summary>
    /// Loads an HTML file from local filesystem into a WebView with media support (images, audio, video)
    /// </summary>
    /// <param name="webView">The WebView control to load content into</param>
    /// <param name="htmlFilePath">Full path to the HTML file</param>
    public static void LoadLocalHtml(WebView webView, string htmlFilePath)
    {
        if (!File.Exists(htmlFilePath))
        {
            return;
        }

        // Read the HTML content
        string htmlContent = File.ReadAllText(htmlFilePath);

        // Get the directory containing the HTML file to set as base URL
        // This allows relative paths in HTML to work (e.g., <img src="image.jpg">)
        string? htmlDirectory = Path.GetDirectoryName(htmlFilePath);
        string baseUrl = "file://" + htmlDirectory!.TrimEnd('/') + "/";

        // Load HTML with base URL to resolve relative paths
        webView.Source = new HtmlWebViewSource()
        {
            Html = htmlContent,
            BaseUrl = baseUrl
        };
    }
}
