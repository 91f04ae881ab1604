// Phone stand-in for the older version: Android's part around WELRODEX.Droid: it launches the activity WELRODEX.Droid marks as its launcher, gives a shown web view
// its renderer (the renderer WELRODEX.Droid exports for it, else Xamarin.Forms'), and sends a tapped link to that renderer's web view client.
using System.Reflection;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AWebView = Android.Webkit.WebView;

namespace WELRODEX.PhoneDroid;

static class Activities
{
	/// <summary>Opens the app as the user does: its launcher activity is created, started and resumed.</summary>
	public static void Launch() =>
		Activity.Launch(typeof(Droid.MainActivity).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));

	/// <summary>The Android web view behind a shown web view, made by its renderer as Android makes it.</summary>
	public static AWebView Native(WebView web)
	{
		var renderer = Platform.GetRenderer(web);
		if (renderer == null && Registrar.Registered.GetHandlerTypeForObject(web) != null && Activity.Stack.LastOrDefault() is { } activity)
			renderer = Platform.CreateRendererWithContext(web, activity);
		return renderer?.GetType().GetProperty("Control")?.GetValue(renderer) as AWebView;
	}

	/// <summary>A link tapped in the web view: its client sees it first, as Android's web view asks it; returns whether the client took it.</summary>
	public static bool ClientTakes(WebView web, string url, out AWebView native)
	{
		native = Native(web);
		if (native == null)
			return false;
		if (native.WebViewClient.ShouldOverrideUrlLoading(native, new Request(url)))
			return true;
		// Xamarin.Forms' own client has raised the web view's Navigating event: the web view loads the link unless it was cancelled.
		if (native.WebViewClient is FormsWebViewClient)
			native.LoadUrl(url);
		return native.WebViewClient is FormsWebViewClient;
	}

	sealed class Request(string url) : Android.Webkit.IWebResourceRequest
	{
		public Android.Net.Uri Url { get; } = Android.Net.Uri.Parse(url);
	}
}
