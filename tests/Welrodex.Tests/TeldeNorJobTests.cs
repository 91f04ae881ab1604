/*
 * Tests the TeldeNor app's occupation search end to end. The constructor sets the package-name
 * variable before each test, and Dispose clears it afterwards. Tests in the PhoneCollection run
 * one at a time, so the setting does not reach a test running in parallel. Install installs the
 * configuration, accepts the data notice and waits for the import to finish; OpenSearch then opens
 * the search page. The tests follow results into tabbed occupation pages, use HandedOff to capture
 * what goes to the browser or the file opener, and check that a restart does not import again.
 */
using System.Text.RegularExpressions;
using Welrodex.TeldeNor.Settings;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// Occupation and credential search in the TeldeNor app, on its own configuration (teldenor.zip.d:
// the occupation data files Assets/COOLData/COOL_*.dat, a document and the about pages).
[Collection(PhoneCollection.Name)]
public sealed class TeldeNorJobTests : IDisposable
{
	// The app runs the job only under the TeldeNor package name.
	public TeldeNorJobTests() => Environment.SetEnvironmentVariable("WELRODEX_PACKAGE_NAME", "com.gallaro.teldenor");

	/// <summary>
	/// Clearing the variable stops later tests from starting as TeldeNor.
	/// </summary>
	public void Dispose() => Environment.SetEnvironmentVariable("WELRODEX_PACKAGE_NAME", null);

	[Fact]
	public void AnOccupationFoundBySearchOpensItsTabsTheirPagesAndLinksAndTheCareerAreasOpenFromTheMenu()
	{
		using var app = Install();
		OpenSearch(app);
		// Enter types into the search field; "beacon" narrows the list enough that Beacon
		// Technician can be tapped.
		app.Phone.Enter("search", "beacon");
		app.Phone.Tap("Beacon Technician");
		// WebFile returns a path to the HTML shown by the general page, and that file is read to
		// check its heading.
		var general = app.WebFile("-- MocGeneralPage");
		// The asterisks mark the selected tab.
		Assert.Contains("tabs: *General* | Credentials | Occupations | Apprenticeships | Documents", app.Phone.Show());
		Assert.Contains("<h2>BX - Beacon Technician</h2>", File.ReadAllText(general));

		app.Phone.Tap("Credentials");
		// "(.|\n)*" lets the pattern span lines. The credentials are grouped under headings, each
		// followed by a number.
		Assert.Matches("Navy Bucks\n1\n(.|\n)*Certified Beacon Keeper\nCredentials\n1\n(.|\n)*Signal Lamp Operator", app.Phone.WaitFor("Signal Lamp Operator"));
		app.Phone.Tap("Certified Beacon Keeper");
		Assert.Contains("Lighthouse Guild", app.Phone.WaitFor("== CredentialPage: Certified Beacon Keeper"));
		app.Phone.Back();
		app.Phone.Tap("Occupations");
		app.Phone.WaitFor("Senior Beacon Technician");
		// HandedOff returns what a tap sends out of the app. This occupation opens in the browser,
		// while the next two open pages inside the app.
		Assert.Equal("browser https://www.mynextmove.org/vets/profile/summary/49-9097.00", HandedOff(() => app.Phone.Tap("Signal Equipment Repairer")));
		app.Phone.Tap("Beacon Systems Technician");
		Assert.Contains("Federal work on beacon systems.", app.Phone.WaitFor("== FedOccPage: Beacon Systems Technician"));
		app.Phone.Back();
		app.Phone.Tap("Senior Beacon Technician");
		Assert.Contains("Leads the upkeep", app.Phone.WaitFor("== MscPage: Senior Beacon Technician"));
		app.Phone.Back();
		app.Phone.Tap("Apprenticeships");
		app.Phone.WaitFor("Beacon Repairer");
		Assert.Equal("browser https://usmap.osd.mil/navyRatings.htm?id=BX&trade=0123", HandedOff(() => app.Phone.Tap("Beacon Repairer")));
		// The USMAP image opens the bundled about page in a generic page.
		app.Phone.Tap("image in USMAP");
		Assert.Contains("== GenericInterfacePage: USMAP", app.Phone.WaitFor("/Assets/html/about_usmap.html>"));
		app.Phone.Back();
		app.Phone.Tap("Documents");
		app.Phone.WaitFor("Rating Information Card - BX");
		// A document opens as a PDF file from the assets, so only the path suffix is matched.
		Assert.Matches(@"^open file .*/Assets/documents/Info/bx\.pdf", HandedOff(() => app.Phone.Tap("Rating Information Card - BX")));
		app.Phone.Back();

		// Closing the search shows the menu again; the imported occupation data are links of their types, found by its search.
		app.Phone.WaitFor("== FlyoutPageMenu");
		// This search is the menu's general search, not the occupation search, so it reaches
		// credential links as well.
		app.Phone.Enter("search", "keeper");
		app.Phone.WaitFor("== LinkListPage: Search Results");
		app.Phone.Tap("Certified Beacon Keeper");
		app.Phone.WaitFor("== CredentialPage: Certified Beacon Keeper");

		// OpenMenuLink opens a menu group and then one of its links.
		app.OpenMenuLink("Optional Searches", "Navy Career Area - Enlisted");
		Assert.Matches("== CareerAreaPage: Navy Career Area - Enlisted\nHarbor Operations\nMaritime Signals\n1\nHarbor Warden\nMaritime Signals\n1\nBeacon Technician", app.Phone.WaitFor("Beacon Technician"));
		app.Phone.Tap("Harbor Warden");
		// This occupation shows only two tabs; the set of tabs differs per occupation.
		Assert.Contains("tabs: *General* | Credentials\n", app.Phone.WaitFor("== MocTabbedPage: Harbor Warden"));

		app.OpenMenuLink("Optional Searches", "In Demand By Career Area - Officer");
		Assert.Contains("== CareerAreaCredentialPage: In Demand By Career Area - Officer\nNavigation\n1\nHarbor Pilot License", app.Phone.WaitFor("Harbor Pilot License"));
		app.Phone.Tap("Harbor Pilot License");
		app.Phone.WaitFor("== CredentialPage: Harbor Pilot License");
	}

	[Fact]
	public void TheSearchMatchesCodeOrTitleShowsTheEmptyViewWithoutAMatchAndARestartImportsNothingAgain()
	{
		using var app = Install();
		// A second start after install must find the data already imported.
		app.Start();
		OpenSearch(app);
		var all = app.Phone.WaitFor("Harbor Warden");
		// A single match shows that the restart added no duplicate occupation.
		Assert.Single(Regex.Matches(all, "Harbor Warden"));
		Assert.DoesNotContain("occupation data is being prepared", all);

		// "hw" matches Harbor Warden by code, and "navigator" below matches by title, as the test
		// name says.
		app.Phone.Enter("search", "hw");
		Assert.DoesNotContain("Beacon", app.Phone.WaitFor("Harbor Warden"));
		app.Phone.Enter("search", "navigator");
		Assert.DoesNotContain("Harbor", app.Phone.WaitFor("Fleet Navigator"));
		app.Phone.Enter("search", "plumber");
		// With no match, the empty view text appears and no earlier result remains.
		Assert.DoesNotContain("Fleet", app.Phone.WaitFor("No results found"));
	}

	/// <summary>Installs the TeldeNor configuration; its first start imports the occupation data files after the user's OK.</summary>
	static App Install()
	{
		// The install waits for the app's title and for the notice that the data is being
		// prepared.
		var app = new App().Install("TeldeNor Occupations", "The occupation data is being prepared");
		app.Phone.Tap("OK");
		// DataReady turns true when the import ends, so the test polls it before searching.
		WaitUntil(() => TeldeNorSettings.DataReady);
		return app;
	}

	static void OpenSearch(App app)
	{
		app.OpenMenuLink("Occupations", "Occupation Search");
		app.Phone.WaitFor("== MocSelectionPage: Occupation Search");
	}
}
