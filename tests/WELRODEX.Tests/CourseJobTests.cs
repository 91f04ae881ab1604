using System.Collections.Concurrent;
using System.Text;
using iTextSharp.text.pdf;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The learning course (AppType LearningCourse in the Xamarin.Forms interface) opened from the start on the
// course part of the sample (welrodex.course.sql, served as course.trb), its modules taken in order, the course completed
// by e-mail and its certificate printed; and its resources and timed lock.
[Collection(PhoneDroidCollection.Name)]
public sealed class CourseJobTests
{
	[Fact]
	public void ACourseLocksItsLaterModuleUntilTheEarlierIsViewedAndSendsItsCompletionAndCertificate()
	{
		using var app = new LegacyApp().Install();
		// The server's course (only its modules and Emergency category): complete when every link is viewed.
		var contentPath = Course(app);
		ConfigurationJobTests.TurnOn(app, "databases/Database.Welrodex.db", "UseXamarinFormsInterface");
		var phone = app.Start();
		Assert.Contains("tabs: Exit | *Course* | Complete Course | Info | Emergency", phone.WaitFor("-- AboutPage")); // Exit: back to the default configuration
		phone.Menu();
		phone.WaitFor("Module 2: Practice");
		phone.Tap("Module 2: Practice");
		phone.WaitFor("Course practice");
		phone.Tap("Course practice");
		phone.WaitFor("** Navigation Blocked");
		phone.Tap("Ok");
		phone.Tap("Module 1: Basics");
		phone.WaitFor("Course basics");
		phone.Tap("Course basics");
		Assert.Contains("| Emergency", phone.WaitFor("-- LearningCourseNavigationInterfacePage: Course basics")); // the tabs built again keep it
		phone.Menu();
		phone.WaitFor("== LearningCourseMasterTopicsPage");
		phone.Tap("Course practice");
		phone.WaitFor("-- LearningCourseNavigationInterfacePage: Course practice");

		phone.Tap("Complete Course");
		phone.WaitFor("[Submit]");
		phone.Enter("DoD ID", "1234567890");
		phone.Enter("Confirm DoD ID", "1234567809");
		phone.Tap("Submit");
		phone.WaitFor("** Error: Please fix the errors");
		phone.Tap("OK");
		phone.Enter("Confirm DoD ID", "1234567890");
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Submit");
		phone.WaitFor("-- LearningCourseCompletionResultsPage");
		var mail = PhoneHost.Requests.Skip(requests).Single(r => r.Contains("email=completions@example.com"));
		Assert.Contains("subject=Course completion text=WLX-101", mail);
		var erg = Directory.GetFiles(ConfigurationJobTests.External(app), "*.erg").Single();
		Assert.EndsWith(Path.GetFileName(erg), mail);
		var xml = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(erg)));
		Assert.Contains("<DodId>1234567890</DodId>", xml);
		Assert.Contains("<CourseTitle>Welrodex basics</CourseTitle>", xml);
		using var record = new SQLiteConnection(contentPath);
		Assert.Equal("1234567890", record.ExecuteScalar<string>("SELECT CourseCompletionInfoDODID FROM CourseCompletionInfo WHERE CompletionDateIsSet = 1"));

		// The certificate: the course's template (welrodex.course.sql) filled in by WELRODEX.Droid's NativeOperations, handed to a PDF viewer.
		phone.Enter("Name", "Pat Doe");
		phone.Enter("Confirm Name", "Pat Doe");
		requests = PhoneHost.Requests.Count;
		phone.Tap("Print Certificate");
		phone.WaitFor("[Reprint Certificate]");
		var certificate = record.ExecuteScalar<string>("SELECT CompletionCertificatePath FROM CourseCompletionInfo WHERE CompletionDateIsSet = 1");
		Assert.Contains(PhoneHost.Requests.Skip(requests), r => r.StartsWith("view ") && r.Contains(Path.GetFileName(certificate)));
		var pdf = new PdfReader(certificate);
		Assert.Equal("Pat Doe", pdf.AcroFields.GetField("Name"));
		Assert.Equal("Welrodex basics", pdf.AcroFields.GetField("CourseTitle"));
		pdf.Close();

		// The troubleshooting guide (the app's default one) opens in the viewer too.
		requests = PhoneHost.Requests.Count;
		phone.Tap("Troubleshoot");
		LegacyApp.Wait(() => PhoneHost.Requests.Skip(requests).FirstOrDefault(r => r.Contains("TroubleShoot.pdf (application/pdf)")));
	}

	// The course's resources module (a glossary, a video and the overall exam score page, each opened in the course's own page), then
	// the timed lock: with HoursToLockCourseModules set, the module after a completed one stays locked for those hours.
	[Fact]
	public void ACoursesResourcesOpenInItsPagesAndItsNextModuleWaitsOutTheTimedLock()
	{
		using var app = new LegacyApp().Install();
		var contentPath = FormsCourse(app, "('00000024-2000-0000-0000-00000000a011', 'EnableViewedContentTracking', 'bool', 'True'), ('00000024-2000-0000-0000-00000000a012', 'HoursToLockCourseModules', 'int', '24')", "00000024-1", "00000024-2");
		var phone = app.Start();
		phone.WaitFor("-- AboutPage");
		phone.Menu();
		phone.WaitFor("Course resources");
		phone.Tap("Course resources");
		phone.WaitFor("Course glossary");
		phone.Tap("Course glossary");
		Assert.Contains("Bearing", phone.WaitFor("-- LearningCourseGlossaryPage: Course glossary"));
		phone.Menu();
		phone.WaitFor("== LearningCourseMasterTopicsPage");
		phone.Tap("Course video");
		phone.WaitFor("-- LearningCourseVideoPage: Course video");
		phone.Menu();
		phone.WaitFor("== LearningCourseMasterTopicsPage");
		phone.Tap("Exam scores");
		phone.WaitFor("-- LearningCourseOverallExamScorePage");
		phone.Tap("Forward"); // the next link, Module 1's, a module later
		Assert.Contains("The next module is locked for 24 more hours.", phone.WaitFor("** Navigation Blocked"));
		phone.Tap("Ok");

		phone.Menu();
		phone.WaitFor("Module 1: Basics");
		phone.Tap("Module 1: Basics");
		phone.WaitFor("Course basics");
		phone.Tap("Course basics");
		Assert.Contains("This module is locked for 24 more hours.", phone.WaitFor("** Navigation Blocked"));
		phone.Tap("Ok");
		using (var content = new SQLiteConnection(contentPath)) // a day and an hour later
			content.Execute("UPDATE ViewedContent SET DateCompleted = DateCompleted - ? WHERE CategoryId = '00000024-2000-0000-0000-00000000c001'", TimeSpan.FromHours(25).Ticks);
		phone.Tap("Course basics");
		phone.WaitFor("-- LearningCourseNavigationInterfacePage: Course basics");
		phone.Link("app://GetNextSequentialContent"); // the page's Next topic: Module 2's, which this module's completion locks in turn
		Assert.Contains("The next module is locked for 24 more hours.", phone.WaitFor("** Navigation Blocked"));
		phone.Tap("Ok");
		using (var content = new SQLiteConnection(contentPath)) // Module 1 done a day and an hour ago too
			content.Execute("UPDATE ViewedContent SET DateCompleted = DateCompleted - ? WHERE CategoryId = '00000024-1000-0000-0000-00000000c001'", TimeSpan.FromHours(25).Ticks);
		phone.Menu();
		phone.WaitFor("Module 2: Practice");
		phone.Tap("Module 2: Practice");
		phone.WaitFor("Course practice");
		phone.Tap("Course practice");
		phone.WaitFor("-- LearningCourseNavigationInterfacePage: Course practice");
		phone.Link("app://GetNextSequentialContent"); // the course's last link: nothing follows, and the page's next link is still served
		phone.Settle();
		phone.Link("link://00000024-2000-0000-0000-00000000b001");
		phone.WaitFor("-- LearningCourseGlossaryPage: Course glossary");
		phone.Tap("Info"); // the about page
		phone.WaitFor("-- LearningCourseAboutPage");
	}

	// The course in the web interface (UseXamarinFormsInterface off, as shipped): its topics frame lists both modules' links, Module 2's
	// blocked until Module 1 is viewed, and each link opened sends the viewed links to the main view; LearningCourseMainView's emergency,
	// info and completion links load their Razor pages on its frames, the completion page's Submit sends the completion (the zipped
	// record, .Idk, attached) and shows the results page, whose Print fills the same certificate template.
	[Fact]
	public void ACourseInTheWebInterfaceKeepsItsLocksSendsItsCompletionAndPrintsItsCertificate()
	{
		var lines = new ConcurrentQueue<string>();
		using var app = new LegacyApp();
		PhoneHost.Output = lines.Enqueue;
		var contentPath = Course(app.Install());
		var phone = app.Phone;
		// The sample's Emergency category gives the course its emergency frame, which loads the category's page.
		Assert.Contains("data=\"eDivo://LoadEmergencyPage\"", ConfigurationJobTests.Web(phone));
		Assert.Contains("href=\"link://00000024-3000-0000-0000-00000000b001\">Emergency line", File.ReadAllText(LegacyApp.Script(lines, phone, "eDivo://LoadEmergencyPage", "showEmergencyPage")));
		Assert.Contains("App://LoadFeedbackPage", File.ReadAllText(LegacyApp.Script(lines, phone, "eDivo://LoadLearningCourseInfoPage", "showAboutPage")));
		var topics = File.ReadAllText(LegacyApp.Script(lines, phone, "eDivo://LoadMainCategoryPage", "showMainCategoryPage"));
		Assert.Contains("\"00000024-1000-0000-0000-00000000c001\":[\"linkItem_00000024-1000-0000-0000-00000000b001\"]", topics); // the contentTrail
		Assert.Contains("id=\"linkItem_00000024-1000-0000-0000-00000000b001\" href=\"link://00000024-1000-0000-0000-00000000b001\" class=\"trackedContent\">Course basics", topics);
		Assert.Contains("href=\"link://00000024-1000-0000-0000-00000000b002\" class=\"trackedContent\">Course practice", topics);
		Assert.Contains("href=\"link://00000024-3000-0000-0000-00000000b001\">Emergency line", topics); // untracked
		phone.Link("link://00000024-1000-0000-0000-00000000b002");
		phone.WaitFor("** Navigation Blocked");
		phone.Tap("Ok");
		Assert.Equal("#linkItem_00000024-1000-0000-0000-00000000b001::", LegacyApp.Script(lines, phone, "link://00000024-1000-0000-0000-00000000b001", "setViewedContent"));
		phone.WaitFor("GenericInterfacePage: Course basics");
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		Assert.EndsWith("b002::", LegacyApp.Script(lines, phone, "link://00000024-1000-0000-0000-00000000b002", "setViewedContent"));
		phone.WaitFor("GenericInterfacePage: Course practice");
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		Assert.Contains("eDivo://SendCourseCompletion?DODID=", File.ReadAllText(LegacyApp.Script(lines, phone, "eDivo://LoadLearningCourseCompletionPage", "showLearningCourseCompletionPage")));
		var requests = PhoneHost.Requests.Count;
		var results = File.ReadAllText(LegacyApp.Script(lines, phone, "eDivo://SendCourseCompletion?DODID=1234567890&ConfirmationEmail=", "showExternalPageOnCompleteFrame"));
		Assert.Contains("eDivo://PrintCourseCompletionCertificate?FullName=", results);
		var mail = PhoneHost.Requests.Skip(requests).Single(r => r.Contains("email=completions@example.com"));
		Assert.EndsWith(".Idk", mail);
		using var record = new SQLiteConnection(contentPath);
		Assert.Equal("1234567890", record.ExecuteScalar<string>("SELECT CourseCompletionInfoDODID FROM CourseCompletionInfo"));

		requests = PhoneHost.Requests.Count;
		phone.Link("eDivo://PrintCourseCompletionCertificate?FullName=Pat%20Doe");
		phone.Settle(3000);
		var certificate = record.ExecuteScalar<string>("SELECT CompletionCertificatePath FROM CourseCompletionInfo");
		Assert.Contains(PhoneHost.Requests.Skip(requests), r => r.StartsWith("view ") && r.Contains(Path.GetFileName(certificate)));
		var pdf = new PdfReader(certificate);
		Assert.Equal("Pat Doe", pdf.AcroFields.GetField("Name"));
		Assert.Equal("WLX-101", pdf.AcroFields.GetField("CourseNumber"));
		pdf.Close();
	}

	/// <summary>The server's learning course (course.trb) downloaded and booted from a link, as the main interface shows it; returns its content database.</summary>
	static string Course(LegacyApp app)
	{
		app.Phone.Link("emcms://content/WELRODEX/dev/course.trb");
		app.Phone.WaitFor("[OK] [Cancel]");
		app.Phone.Tap("OK");
		app.Phone.Settle();
		Assert.Contains(">Begin Course</a>", ConfigurationJobTests.Web(app.Phone));
		return Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "course", "Databases", "welrodex.db");
	}

	/// <summary>The installed sample as a learning course in the Xamarin.Forms interface, with the settings given and only the categories and
	/// links whose ids start as one of those kept; returns its content database.</summary>
	static string FormsCourse(LegacyApp app, string settings, params string[] kept)
	{
		using (var defaults = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "databases", "Database.Welrodex.db")))
			defaults.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = 'UseXamarinFormsInterface'");
		var contentPath = Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db");
		using var content = new SQLiteConnection(contentPath);
		content.Execute("UPDATE ApplicationSetting SET SettingValue = 'LearningCourse' WHERE SettingName = 'AppType'");
		content.Execute("INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES " + settings);
		foreach (var (table, id) in new[] { ("Category", "CategoryId"), ("Link", "LinkId") })
			content.Execute($"DELETE FROM {table} WHERE " + string.Join(" AND ", kept.Select(k => $"{id} NOT LIKE '{k}%'")));
		return contentPath;
	}
}
