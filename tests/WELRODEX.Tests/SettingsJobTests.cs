using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The settings and information pages, and the documents cached on external storage listed and removed: through
// the web interface's Razor views (SettingsView, AboutView, ManageCacheView) and the Xamarin.Forms interface's pages
// (UtilitiesPage, PrivacyPolicyPage, ManageCachePage, InstructionsPage, DisclaimerPage) of the second configuration; an http
// page whose content asks for the alternate presentation (SoftInputInterfacePage, welrodex.settings.sql).
[Collection(PhoneDroidCollection.Name)]
public sealed class SettingsJobTests
{
	readonly ConcurrentQueue<string> _lines = new();

	LegacyApp Install(params string[] cached)
	{
		var app = new LegacyApp();
		PhoneHost.Output = _lines.Enqueue;
		app.Install();
		Directory.CreateDirectory(ConfigurationJobTests.External(app)); // where the app caches the documents it opens
		foreach (var name in cached)
			File.WriteAllText(Path.Combine(ConfigurationJobTests.External(app), name), "%PDF-1.4");
		return app;
	}

	/// <summary>Taps a link of the web view and returns the HTML of the page the app's script then shows.</summary>
	string Page(PhoneHost phone, string url, string call) => File.ReadAllText(LegacyApp.Script(_lines, phone, url, call));

	[Fact]
	public void TheWebInterfacesSettingsAndAboutViewsOpenAndItsCacheViewListsAndRemovesTheCachedDocuments()
	{
		using var app = Install("first.pdf", "second.pdf", "notes.txt");
		var phone = app.Phone;
		var settings = Page(phone, "talraFen://LoadSettingsPage", "showSettingsPage");
		Assert.Contains("setGlobalFontSize", settings);
		Assert.Contains("App://ManageCachedDocuments", settings);
		Assert.Contains("App://LoadConfigurationSelectionView", settings);
		Assert.Matches(@"<h1>[^<]+</h1>\s*<p[^>]*>Version \d", Page(phone, "talraFen://LoadAboutPage", "showAboutPage"));
		var requests = PhoneHost.Requests.Count;
		phone.Link("https://example.org/welrodex"); // on Android the app's browser is the phone's (no NavigationWebViewPage)
		phone.Settle();
		Assert.Contains(PhoneHost.Requests.Skip(requests), r => r.Contains("https://example.org/welrodex"));

		var cache = Page(phone, "App://ManageCachedDocuments", "showExternalPageOnSettingsFrame");
		Assert.Contains("first.pdf", cache);
		Assert.DoesNotContain("notes.txt", cache);
		var delete = Regex.Match(cache, "eDivo://DeleteDocumentAtLocation\\?FileLocation=[^\"']*first.pdf").Value;
		cache = Page(phone, delete, "showExternalPageOnSettingsFrame");
		Assert.DoesNotContain("first.pdf", cache);
		Assert.Contains("second.pdf", cache);
		Assert.False(File.Exists(delete[(delete.IndexOf('=') + 1)..]));

		var count = _lines.Count;
		phone.Link("eDivo://ClearAllCachedDocuments");
		phone.Settle();
		Assert.Contains(_lines.Skip(count), l => l.Contains("clearCachedDocumentsListItems()"));
		Assert.DoesNotContain("second.pdf", Page(phone, "App://ManageCachedDocuments", "showExternalPageOnSettingsFrame"));
	}

	[Fact]
	public void AnHttpPageWithTheAlternatePresentationOpensInTheAppWithTheWindowResizedForTheKeyboard()
	{
		using var app = Install();
		var phone = app.Phone;
		var before = SoftInputMode(phone);
		phone.Link("talraFen://FetchCategoryContent?CategoryId=c0000000-0000-0000-0000-000000000002");
		phone.Link("link://00000026-1000-0000-0000-0000000000b1"); // welrodex.settings.sql: the helpdesk's web request form
		phone.WaitFor("== SoftInputInterfacePage: Request support online");
		Assert.Matches(@"<web http://127\.0\.0\.1:\d+/helpdesk/requests/new\.html>", phone.Settle()); // loaded: its loading popup is gone
		Assert.Equal("Resize", SoftInputMode(phone));
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		Assert.Equal(before, SoftInputMode(phone));
	}

	/// <summary>The app's window soft input mode (Xamarin.Forms' Android platform-specific of the phone's Application.Current).</summary>
	static string SoftInputMode(PhoneHost phone)
	{
		var forms = phone.Assembly("Xamarin.Forms.Core");
		var application = forms.GetType("Xamarin.Forms.Application")!.GetProperty("Current")!.GetValue(null);
		return forms.GetType("Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application")!
			.GetMethod("GetWindowSoftInputModeAdjust", [forms.GetType("Xamarin.Forms.BindableObject")!])!.Invoke(null, [application])!.ToString()!;
	}

	[Fact]
	public void TheFormsInterfacesUtilitiesHelpAndDisclaimerPagesOpenAndItsCachePageRemovesTheCachedDocuments()
	{
		using var app = Install("first.pdf", "second.pdf");
		app.Phone.Link("emcms://content/WELRODEX/dev/second.trb");
		app.Phone.WaitFor("[OK] [Cancel]");
		app.Phone.Tap("OK");
		app.Phone.Settle();
		Assert.Contains("Welcome", Page(app.Phone, "talraFen://LoadHelpPage?StandAlone=true", "loadUrlOnHelpPageFrame")); // the web interface's help tab
		Assert.Contains("id=\"ulAboutPrivacyPolicy\"", Page(app.Phone, "talraFen://LoadAboutPage", "showAboutPage")); // its EnablePrivacyPolicy
		ConfigurationJobTests.TurnOn(app, "databases/Database.Welrodex.db", "UseXamarinFormsInterface");
		var phone = app.Start();
		Assert.Contains("/html/welcome.html>", phone.WaitFor("== InstructionsPage: Help"));

		phone.Menu();
		phone.Tap("Utilities");
		phone.Tap("Privacy Policy");
		Assert.Contains("/html/about.html>", phone.WaitFor("== PrivacyPolicyPage"));
		phone.Back();
		phone.Tap("Manage Cache");
		Assert.Contains("second.pdf", phone.WaitFor("first.pdf"));
		phone.Tap("first.pdf");
		phone.WaitFor("[Delete]");
		phone.Tap("Delete");
		Assert.DoesNotContain("first.pdf", phone.Settle());
		phone.Tap("Clear");
		phone.Tap("Yes");
		Assert.Contains("There are no files in the local cache.", phone.Settle());
		Assert.Empty(Directory.GetFiles(ConfigurationJobTests.External(app)));

		phone.Menu();
		phone.Tap("Disclaimer");
		Assert.DoesNotContain("[toolbar Accept]", phone.WaitFor("== DisclaimerPage"));
	}
}
