/*
 * Drives the whole app through the phone host as a user would. Each test starts a fresh App with
 * its own content server and data folder, installs the sample configuration, and then taps menu
 * entries, follows links inside pages or types searches. It checks either the screen text or what
 * the app handed to another app. In the screen text, "== Page: title" lines name the page showing
 * and "**" lines a dialog. HandedOff and the request counts read the static Device.Requests list,
 * so a count has to be taken before the touch it measures.
 */
using Device = Welrodex.Phone.Device;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// Browsing the menu's categories and links, links inside a page, search, favorites, and the
// menu's help, privacy policy and disclaimer (sample part: Databases/sample.browse.sql, Assets/browse,
// and the page package interface.dpk.d).
[Collection(PhoneCollection.Name)]
public sealed class BrowseJobTests
{
	/// <summary>
	/// Opens the flyout, checks that the menu is what shows the category, and taps it. The tap
	/// expands the category, or runs its command as for Search, so callers still wait for the link
	/// they want before tapping it.
	/// </summary>
	private static void OpenMenuAt(App app, string category)
	{
		app.Phone.Menu();
		// WaitFor returns the screen text once the category appears in it, so this checks that the
		// word came from the menu and not from a page that happens to show it.
		Assert.Contains("== FlyoutPageMenu", app.Phone.WaitFor(category));
		app.Phone.Tap(category);
	}

	[Fact]
	public void MenuLinksOpenTheirContentByType()
	{
		// Install returns the same App, so the using still disposes it at the end: the phone
		// settles, the server stops and the temporary folder is deleted.
		using var app = new App().Install();

		OpenMenuAt(app, "Getting Started");
		app.Phone.WaitFor("Welcome");
		app.Phone.Tap("Welcome");
		Assert.Contains("This is the sample configuration", File.ReadAllText(app.WebFile("== GenericInterfacePage: Welcome")));

		OpenMenuAt(app, "Sample Picture");
		Assert.Contains("images/sample.svg", app.Phone.WaitFor("== ImagePage: Sample Picture"));

		app.Phone.Menu();
		app.Phone.WaitFor("User Guide");
		// The pattern anchors the whole request: a document goes to another app as "open file
		// <path> (<title>)", with the path under Assets/documents.
		Assert.Matches(@"^open file .*/Assets/documents/guide\.pdf \(User Guide\)$", HandedOff(() => app.Phone.Tap("User Guide")));

		// The menu still shows after the hand-off, so Contact is tapped without reopening it.
		app.Phone.Tap("Contact");
		app.Phone.WaitFor("Help Desk");
		app.Phone.Tap("Help Desk");
		app.Phone.WaitFor("== LinkListPage: Help Desk");
		// The e-mail request carries the recipient, the subject and, after a newline, the body
		// text taken from the link.
		Assert.Equal("e-mail to help.desk@mail.example: Question about the sample\nHello,", HandedOff(() => app.Phone.Tap("Email Support")));
		Assert.Equal("dial +18005550199", HandedOff(() => app.Phone.Tap("Call Support")));

		// The Search command runs app://LoadSearchPage without a query: it opens nothing.
		OpenMenuAt(app, "Search");
		// When no page opens there is nothing to wait for, so the test sleeps a second and then
		// checks that the menu is still the page shown.
		Thread.Sleep(1000);
		Assert.Contains("== FlyoutPageMenu", app.Phone.Show());
	}

	[Fact]
	public void MenuLinksAskOrRefuseAsTheirLinksSay()
	{
		using var app = new App().Install();
		OpenMenuAt(app, "Browse");
		app.Phone.WaitFor("Locked Topic");

		app.Phone.Tap("Locked Topic");
		// A blocked link shows its message in a dialog and opens nothing; OK only dismisses it.
		Assert.Contains("** Navigation Blocked: Finish the Links Demo first.", app.Phone.WaitFor("** Navigation Blocked"));
		app.Phone.Tap("OK");

		// Counting the requests first lets the test prove that Cancel hands nothing off; the later
		// sleep gives a stray hand-off time to appear.
		var before = Device.Requests.Count;
		app.Phone.Tap("Web Site");
		app.Phone.WaitFor("** Navigation: This opens the web site in your browser. Continue?");
		app.Phone.Tap("Cancel");
		Thread.Sleep(1000);
		Assert.Equal(before, Device.Requests.Count);

		app.Phone.Tap("Web Site");
		app.Phone.WaitFor("** Navigation:");
		// Confirming the same prompt with OK hands the site to the browser.
		Assert.Equal("browser https://www.example.org/", HandedOff(() => app.Phone.Tap("OK")));
	}

	[Fact]
	public void InterfaceLinkDownloadsItsPageAndOpensItAgainInstalled()
	{
		using var app = new App().Install();

		OpenMenuAt(app, "Browse");
		app.Phone.WaitFor("Quick Reference");
		app.Phone.Tap("Quick Reference");
		// The first open downloads and installs the page package, so this wait is given 60 s.
		app.Phone.WaitFor("== GenericInterfacePage: Quick Reference", 60000);
		var page = app.WebFile("== GenericInterfacePage: Quick Reference");
		// The page lands in the downloaded package's own folder under the data folder, and its
		// HTML carries a base64 PNG data URI inline.
		Assert.EndsWith("/YOUR_REST_APP_ID/7_0/interface/index.html", page);
		Assert.Contains("data:image/png;base64,", File.ReadAllText(page));

		// Installed now: it opens as a page again, and the app stays on its own configuration.
		app.Phone.Menu();
		app.Phone.WaitFor("Quick Reference");
		app.Phone.Tap("Quick Reference");
		Assert.EndsWith("/interface/index.html", app.WebFile("== GenericInterfacePage: Quick Reference"));
		// Links Demo opening afterwards shows the app kept the sample as its configuration after
		// installing the other package.
		OpenMenuAt(app, "Links Demo");
		app.Phone.WaitFor("== GenericInterfacePage: Links Demo");
	}

	[Fact]
	public void LinksInsideAPageReachTheirTargets()
	{
		using var app = new App().Install();
		OpenMenuAt(app, "Browse");
		app.Phone.WaitFor("Links Demo");
		app.Phone.Tap("Links Demo");
		app.Phone.WaitFor("== GenericInterfacePage: Links Demo");

		// Link acts as a tap on a link inside the current page. With Modal=false the list is
		// pushed, so the modal stack stays empty.
		app.Phone.Link("category://00000002-0000-0000-0000-000000000001?Modal=false");
		var list = app.Phone.WaitFor("== LinkListPage: Getting Started");
		Assert.Empty(app.Phone.Window.Navigation.ModalStack); // pushed, as Modal=false asks
		// The three IndexOf comparisons check that the links keep their database order; the screen
		// text is the failure message.
		Assert.True(list.IndexOf("Welcome") < list.IndexOf("Sample Picture") && list.IndexOf("Sample Picture") < list.IndexOf("User Guide"), list);
		app.Phone.Back();
		app.Phone.WaitFor("== GenericInterfacePage: Links Demo");

		app.Phone.Link("content://00000004-0000-0000-0000-000000000002");
		app.Phone.WaitFor("== ImagePage");
		app.Phone.Back();

		app.Phone.Link("link://00000003-0000-0000-0000-000000000004");
		Assert.Contains("Call Support", app.Phone.WaitFor("== LinkListPage: Help Desk"));
		app.Phone.Back();

		app.Phone.Link("app://LoadSearchPage?Query=Support");
		Assert.Contains("Email Support", app.Phone.WaitFor("== LinkListPage: Search Results"));
		app.Phone.Back();
		app.Phone.WaitFor("== GenericInterfacePage: Links Demo");

		// %20 in the subject is decoded. With no body, the request ends at the newline.
		Assert.Equal("e-mail to help.desk@mail.example: Sample question\n", HandedOff(() => app.Phone.Link("mailto:help.desk@mail.example?subject=Sample%20question")));
		Assert.Equal("dial +18005550199", HandedOff(() => app.Phone.Link("tel:+18005550199")));
		// An sms link with no body still ends in ": ".
		Assert.Equal("sms to +18005550199: ", HandedOff(() => app.Phone.Link("sms:+18005550199")));
		Assert.Equal("browser https://www.example.org/", HandedOff(() => app.Phone.Link("https://www.example.org/")));

		app.Phone.Link("app://LoadHelpPage");
		app.Phone.WaitFor("== GenericInterfacePage: Help");
	}

	[Fact]
	public void LinkToMissingContentShowsTheAppsError()
	{
		using var app = new App().Install();
		OpenMenuAt(app, "Browse");
		app.Phone.WaitFor("Links Demo");
		app.Phone.Tap("Links Demo");
		app.Phone.WaitFor("== GenericInterfacePage: Links Demo");

		// A content id that is not in the database ends in the app's error dialog.
		app.Phone.Link("content://00000091-0004-0000-0000-0000000000ff");
		Assert.Contains("Error: Please contact support.", app.Phone.WaitFor("** Error"));
	}

	[Fact]
	public void MenuSearchListsResultsGroupedByContentType()
	{
		using var app = new App().Install();
		app.Phone.Menu();
		// "{search" marks the menu's search entry in the screen text.
		app.Phone.WaitFor("{search");

		// An empty search goes nowhere.
		app.Phone.Enter("search", "");
		// The empty search opens no page, so the test sleeps and checks that the menu still shows.
		Thread.Sleep(1000);
		Assert.Contains("== FlyoutPageMenu", app.Phone.Show());

		app.Phone.Enter("search", "Support");
		var results = app.Phone.WaitFor("== LinkListPage: Search Results");
		// Takes where each group heading and its link sit in the results, for example [40, 46, 60,
		// 66].
		var order = new[] { "EMAIL", "Email Support", "PHONE", "Call Support" }.Select(text => results.IndexOf(text)).ToList();
		// The list must equal its sorted self, and its first entry must be at least 0, so all four
		// texts are present and each heading comes before its link.
		Assert.True(order[0] >= 0 && order.SequenceEqual(order.Order()), results);
	}

	[Fact]
	public void MenuSearchListsALinkWithNoContentOfItsOwnAndOpensIt()
	{
		using var app = new App().Install();
		app.Phone.Menu();
		app.Phone.WaitFor("{search");
		// "Desk" finds the Help Desk link, which has child links instead of content; tapping the
		// result lists those children.
		app.Phone.Enter("search", "Desk");
		Assert.Contains("Help Desk", app.Phone.WaitFor("== LinkListPage: Search Results"));
		app.Phone.Tap("Help Desk");
		Assert.Contains("Call Support", app.Phone.WaitFor("== LinkListPage: Help Desk"));
	}

	[Fact]
	public void FavoritesAreAddedInTheMenuListedAndRemoved()
	{
		using var app = new App().Install();
		OpenMenuAt(app, "Getting Started");
		app.Phone.WaitFor("User Guide");
		// "image BiStar in Welcome" taps the star in Welcome's row; it turns into BiStarFill once
		// the link is a favorite.
		app.Phone.Tap("image BiStar in Welcome");
		app.Phone.WaitFor("[image BiStarFill]\nWelcome");
		app.Phone.Tap("image BiStar in User Guide");
		app.Phone.WaitFor("[image BiStarFill]\nUser Guide");
		app.Phone.Tap("Browse");
		app.Phone.WaitFor("My Favorites");
		app.Phone.Tap("My Favorites");
		var favorites = app.Phone.WaitFor("== LinkListPage: My Favorites");
		Assert.Contains("Welcome", favorites);
		Assert.Contains("User Guide", favorites);
		Assert.DoesNotContain("Sample Picture", favorites);

		// Unstarring on the favorites page removes the row. Nothing new appears to wait for, so
		// the test sleeps before reading the screen.
		app.Phone.Tap("image BiStarFill in Welcome");
		Thread.Sleep(1000);
		Assert.DoesNotContain("Welcome", app.Phone.Show());

		// The menu shows the change made on the favorites page.
		app.Phone.Menu();
		// \s+ allows the whitespace between the icon line and the link text.
		Assert.Matches(@"\[image BiStar\]\s+Welcome", app.Phone.WaitFor("== FlyoutPageMenu"));
		app.Phone.Tap("My Favorites");
		favorites = app.Phone.WaitFor("== LinkListPage: My Favorites");
		Assert.DoesNotContain("Welcome", favorites);
		Assert.Contains("User Guide", favorites);
	}

	[Fact]
	public void MenuOpensHelpPrivacyPolicyAndDisclaimer()
	{
		using var app = new App().Install();
		OpenMenuAt(app, "Browse");
		app.Phone.WaitFor("Privacy Policy");
		app.Phone.Tap("Privacy Policy");
		// The privacy policy page loads its file from the installed package's Assets/browse
		// folder.
		Assert.EndsWith("/Assets/browse/privacy.html", app.WebFile("== GenericInterfacePage: Privacy Policy"));

		OpenMenuAt(app, "Disclaimer");
		var disclaimer = app.Phone.WaitFor("== DisclaimerPage: Disclaimer");
		// Opened from the menu, the disclaimer has no Accept toolbar item, unlike at first start.
		Assert.DoesNotContain("[toolbar Accept]", disclaimer);

		OpenMenuAt(app, "Help");
		Assert.EndsWith("/Assets/html/help.html", app.WebFile("== GenericInterfacePage: Help"));
	}
}
