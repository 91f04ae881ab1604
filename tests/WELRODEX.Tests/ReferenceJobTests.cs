/*
 * Drives the installed app through a PhoneHost and checks what it shows, what it asks the phone to
 * do and what it writes to its databases. It covers the native interface menu, the glossary, notes
 * pages and role or rating selection. Each test edits SQLite settings in the app's data folder
 * before a restart, because app.Start() is where the app reads them. The helpers Content, Native,
 * Roles and MainHtml hold the paths and call orders the tests share, such as download, then
 * setting edits, then boot.
 */
using System.Text.RegularExpressions;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The native reference interface (UseXamarinFormsInterface), the glossary, notes and role selection.
[Collection(PhoneDroidCollection.Name)]
public sealed class ReferenceJobTests
{
	/// <summary>
	/// Opens the installed default configuration's content database; each caller disposes it with
	/// using, before or after the phone acts on it.
	/// </summary>
	static SQLiteConnection Content(LegacyApp app) =>
		new(Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db"));

	/// <summary>Turns on the native (Xamarin.Forms) interface in the installed default database, then restarts.</summary>
	static PhoneHost Native(LegacyApp app, params (string Name, string Value)[] settings)
	{
		// The switch lives in the shipped default database rather than the content database, and
		// an UPDATE leaves it unchanged if no such row exists.
		using (var defaults = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "databases", "Database.Welrodex.db")))
			defaults.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = 'UseXamarinFormsInterface'");
		// Each extra setting becomes a new 'bool' row with a fresh GUID id, for example
		// ("EnableViewedContentTracking", "True").
		using (var content = Content(app))
			foreach (var (name, value) in settings)
				content.Execute("INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES (?, ?, 'bool', ?)", Guid.NewGuid().ToString(), name, value);
		// Restarting comes last so the app reads both edited databases.
		return app.Start();
	}

	[Fact]
	public void TheNativeMenuListsCategoriesAndTheirLinksMarksWhatWasViewedAndOpensAnInterface()
	{
		using var app = new LegacyApp().Install();
		var phone = Native(app, ("EnableViewedContentTracking", "True"));
		Assert.Contains("About this app", phone.WaitFor("== LinkListPage: Getting Started"));
		phone.Tap("About this app");
		Assert.Contains("html/about.html", phone.WaitFor("== GenericInterfacePage: About this app"));
		phone.Back();
		phone.WaitFor("== LinkListPage: Getting Started");
		phone.Menu();
		Assert.DoesNotContain("Field guide", phone.WaitFor("== ReferenceAccordionMasterPage"));
		phone.Tap("Browse");
		phone.WaitFor("Field guide");
		// Only requests made after this count are checked, through Skip.
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Field guide"); // handed to a viewer
		// The second lambda builds the failure message if no such request shows up.
		LegacyApp.Wait(() => PhoneHost.Requests.Skip(requests).Any(r => r.EndsWith("eDIVOWorkingPdf.pdf (application/pdf)")), () => "the document is not handed to a viewer");
		phone.Tap("Browse links");
		Assert.Contains("browse/links.html", phone.WaitFor("== GenericInterfacePage: Browse links"));

		using var content = Content(app);
		// Ordering by LinkId makes the comparison independent of the order in which the links were
		// viewed.
		Assert.Equal(["00000022-0000-0000-0000-00000000b001", "00000022-0000-0000-0000-00000000b002", "b0000000-0000-0000-0000-000000000002"],
			content.QueryScalars<string>("SELECT LinkId FROM ViewedContent WHERE ViewedContentIsComplete = 1 ORDER BY LinkId"));

		phone.Menu();
		phone.Tap("Field unit"); // an interface: the content database unit.db in place of this one
		Assert.Contains("About this app", phone.WaitFor("== LinkListPage: Unit Handbook"));
		phone.Menu();
		// The other content database's menu has no Browse entry, so the switch replaced the menu.
		Assert.DoesNotContain("Browse", phone.WaitFor("Unit Drills"));
	}

	[Fact]
	public void AGlossaryListsItsTermsByLetterAndOpensAnEntry()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("link://00000022-1000-0000-0000-00000000b001");
		var list = phone.WaitFor("== GlossaryPage: Glossary");
		// The expected text puts each letter heading just before the terms that start with it.
		Assert.Contains("A\nAzimuth\nB\nBearing\nG\nGrid line\n", list);
		phone.Tap("Bearing");
		var entry = phone.WaitFor("== GlossaryEntryPage: Bearing");
		Assert.Contains("The direction of a point, measured clockwise from north.", entry);
		phone.Tap("Back");
		phone.WaitFor("== GlossaryPage: Glossary");

		// A learning course shows an entry in a pop-up over its glossary page.
		using (var content = Content(app))
			content.Execute("UPDATE ApplicationSetting SET SettingValue = 'LearningCourse' WHERE SettingName = 'AppType'");
		// The AppType change only takes effect after this restart.
		phone = app.Start();
		phone.WaitFor("== MainInterfacePage");
		phone.Link("app://MarkAllContentAsViewed"); // past the course's lock on the links before it
		using (var content = Content(app))
			LegacyApp.Wait(() => content.ExecuteScalar<int>("SELECT COUNT(*) FROM Link WHERE LinkId NOT IN (SELECT LinkId FROM ViewedContent)") == 0);
		phone.Link("link://00000022-1000-0000-0000-00000000b001");
		phone.WaitFor("== LearningCourseGlossaryPage: Glossary");
		phone.Tap("Azimuth");
		// The entry opens as a pop-up with no Back button.
		Assert.DoesNotContain("[Back]", phone.WaitFor("-- popup GlossaryEntryPopUpPage\nAzimuth\nA bearing given in degrees."));
	}

	[Fact]
	public void APageShowsItsNotesFromItsNotesButtonAndMissingNotesAreSaidSo()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("link://00000022-1000-0000-0000-00000000b002");
		// Before Notes is tapped, the page does not reference its notes file.
		Assert.DoesNotContain("compass-notes.html", phone.WaitFor("== GenericInterfacePage: Using a compass"));
		phone.Tap("Notes");
		phone.WaitFor("glossary/compass-notes.html>");
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		phone.Link("link://00000022-1000-0000-0000-00000000b003");
		phone.WaitFor("== GenericInterfacePage: Reading a map");
		phone.Tap("Notes");
		// A notes file that is absent produces this message instead of a page.
		phone.WaitFor("** Invalid Notes: The notes at glossary/map-notes.html do not exist.");
	}

	[Fact]
	public void ALearningCourseWithNotesLoadsTheEmptyNotesPageIntoItsNotesFrame()
	{
		using var app = new LegacyApp().Install();
		using (var content = Content(app))
		{
			content.Execute("UPDATE ApplicationSetting SET SettingValue = 'LearningCourse' WHERE SettingName = 'AppType'");
			content.Execute("INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES (?, 'EnableNotes', 'bool', 'True')", Guid.NewGuid().ToString());
		}
		// Output is captured before Start so that the script calls made while the app loads are
		// recorded too.
		var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
		PhoneHost.Output = lines.Enqueue;
		var phone = app.Start();
		phone.WaitFor("== MainInterfacePage");
		// The path after "<web " in the first text containing ".html>" is the main page's HTML
		// file.
		var main = Regex.Match(phone.WaitFor(".html>"), @"<web (\S+)>").Groups[1].Value;
		Assert.Contains("src=\"eDivo://LoadEmptyNotesPage\"", File.ReadAllText(main));
		phone.Link("eDivo://LoadEmptyNotesPage"); // the notes frame's source, as the web view requests it
		phone.Settle(5000);
		// Exactly one captured script line may call loadNotesPage; its first quoted argument is
		// the notes file's path.
		var script = Assert.Single(lines, l => l.StartsWith("[js]") && l.Contains("loadNotesPage("));
		var notes = File.ReadAllText(Regex.Match(script, @"loadNotesPage\('([^']+)'").Groups[1].Value);
		Assert.Contains("No notes found for current content", notes);
	}

	/// <summary>The server's configuration with roles (roles.trb) downloaded from an emcms:// link, the given settings turned on in it,
	/// then booted from the link: its slides, closed, give way to the role list (after the start that shows the disclaimer, which shows
	/// the slides of a configuration with tutorials again).</summary>
	static PhoneHost Roles(LegacyApp app, params string[] settings)
	{
		var phone = app.Start();
		phone.WaitFor("== MainInterfacePage");
		// PreventNavigationAfterDownload=true keeps the app on its page, so settings can be
		// changed in the downloaded database before the second link boots it.
		phone.Link("emcms://content/WELRODEX/dev/roles.trb?PreventNavigationAfterDownload=true");
		phone.WaitFor("[OK] [Cancel]");
		phone.Tap("OK");
		phone.Settle();
		foreach (var name in settings)
			ConfigurationJobTests.TurnOn(app, "WELRODEX/dev/roles/Databases/welrodex.db", name);
		phone.Link("emcms://content/WELRODEX/dev/roles.trb");
		return Roles(phone);
	}

	/// <summary>
	/// The tutorial has to be closed before the role list appears.
	/// </summary>
	static PhoneHost Roles(PhoneHost phone)
	{
		phone.WaitFor("== TutorialPage");
		phone.Link("app://CloseTutorials");
		phone.WaitFor("== RoleSelectionPage");
		return phone;
	}

	static string MainHtml(LegacyApp app, PhoneHost phone)
	{
		phone.WaitFor("== MainInterfacePage");
		phone.Settle(5000);
		// Max picks the last file name in sort order from the web folder.
		return File.ReadAllText(Directory.GetFiles(Path.Combine(app.DataFolder, "web")).Max()!);
	}

	[Fact]
	public void TheRoleChosenFromTheListFiltersTheCategories()
	{
		using var app = new LegacyApp(); // roles.trb chosen at the first start
		app.Start().WaitFor("Version: 4.0");
		app.Phone.Tap("Version: 4.0");
		var phone = Roles(app.Phone);
		// The web path is read as a URI so that LocalPath gives a file path.
		var roles = File.ReadAllText(new Uri(Regex.Match(phone.WaitFor(".html>"), @"<web (\S+)>").Groups[1].Value).LocalPath);
		Assert.Contains("App://SaveRoleSelection?RoleId=00000022-1000-0000-0000-00000000a102", roles);
		phone.Link("App://SaveRoleSelection?RoleId=00000022-1000-0000-0000-00000000a101");
		phone.Tap("Accept");
		var main = MainHtml(app, phone);
		// Only the chosen role's category link is on the main page; the other two are absent.
		Assert.Contains("CategoryId=00000022-1000-0000-0000-00000000c001", main);
		Assert.DoesNotContain("CategoryId=00000022-1000-0000-0000-00000000c002", main);
		Assert.DoesNotContain("CategoryId=00000022-0000-0000-0000-00000000c001", main);

		Roles(app.Start()); // the next start's disclaimer shows the slides, then the role list, again
		app.Start().WaitFor("== MainInterfacePage"); // the role is kept
	}

	[Fact]
	public void ARatingPickedFromItsListFiltersTheCategories()
	{
		using var app = new LegacyApp().Install();
		var phone = Roles(app, "RolesAsRatings");
		var ratings = File.ReadAllText(new Uri(Regex.Match(phone.WaitFor(".html>"), @"<web (\S+)>").Groups[1].Value).LocalPath);
		Assert.Contains("<option value=\"00000022-1000-0000-0000-00000000a102\">Driver", ratings);
		// This single link both saves the rating and accepts it, so no Accept tap follows.
		phone.Link("eDivo://SaveRoleSelectionAndAccept?RoleId=00000022-1000-0000-0000-00000000a102");
		var main = MainHtml(app, phone);
		Assert.Contains("CategoryId=00000022-1000-0000-0000-00000000c002", main);
		Assert.DoesNotContain("CategoryId=00000022-1000-0000-0000-00000000c001", main);
	}
}
