using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Interfaces.ContentDatabase;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// Learning course mode (package: course.zip.d, the "Learning Course" configuration): the
// course tabs, Previous/Next through the modules with their locks, BeginCourse, the completion page
// (sending the completion, the certificate) and the exit to the configuration the course came from.
[Collection(PhoneCollection.Name)]
public sealed class CourseJobTests
{
	/// <summary>
	/// The welcome page as the phone renders it: its page heading followed by the start of its web
	/// view.
	/// </summary>
	const string Welcome = "-- GenericInterfacePage: Welcome\n<web";

	[Fact]
	public void ACourseIsTakenFromItsWelcomePageThroughItsModulesToTheSentCompletionAndItsCertificate()
	{
		using var app = new App().Install("Learning Course", Welcome);
		app.Phone.WaitFor("tabs: *Course* | Completion\n");
		// The install sets the course as root, then pushes its welcome page, which turns the tabs back to Course
		app.Phone.Settle();
		app.Phone.Tap("Completion");
		// Before any content is viewed, the Completion tab shows only this prompt and no send
		// form.
		app.Phone.WaitFor("Complete all of the course content to finish the course.");
		app.Phone.Tap("Course");

		// The phone runs no page script, so the test follows the link the welcome page would send
		// to start the course.
		app.Phone.Link("app://BeginCourse");
		Topic(app, "Why Lifting Matters");
		app.Phone.Tap("Next");
		Topic(app, "Key Terms");
		// Module 2 opens only once the whole of Module 1 is viewed: Key Terms is viewed when confirmed
		app.Phone.Tap("Next");
		// Next is refused here because Key Terms has not yet been marked viewed, so Module 1 is
		// not complete.
		app.Phone.WaitFor("Navigation Blocked: Please complete the rest of the course before accessing this content.");
		app.Phone.Tap("OK");
		// The link a topic page sends to confirm it was read. Settle lets the mark be stored
		// before Next checks the lock.
		app.Phone.Link("app://SetLastActiveContentAsViewed");
		app.Phone.Settle();
		app.Phone.Tap("Next");
		Topic(app, "Lifting Step by Step");
		app.Phone.Tap("Next");
		Topic(app, "Summary");
		// Module 2 locks once complete
		app.Phone.Tap("Previous");
		// Previous from the last topic is refused once its module is complete.
		app.Phone.WaitFor("Navigation Blocked: The selected lesson is complete and cannot be viewed again.");
		app.Phone.Tap("OK");

		app.Phone.Link("app://LoadLearningCourseCompletionPage");
		app.Phone.WaitFor("Send Course Completion");
		app.Phone.Enter("Name", "Pat Lee");
		app.Phone.Enter("DoD ID", "1234567890");
		app.Phone.Enter("Confirm DoD ID", "1234567890");
		// HandedOff runs the tap and returns what the app passed to the device, here the text of
		// the e-mail.
		var mail = HandedOff(() => app.Phone.Tap("Send Completion"));
		Assert.StartsWith("e-mail to training.records@mail.example: Course Completion SL-101\nSL-101", mail);
		// The mail text is split on "-----"; the third piece is the Base64 record, decoded as
		// UTF-8 XML.
		var record = Encoding.UTF8.GetString(Convert.FromBase64String(mail.Split("-----")[2].Trim()));
		// Line endings are normalised so the check holds whatever newline the XML writer emits.
		Assert.Contains("<Name>Pat Lee</Name>\n  <DodId>1234567890</DodId>", record.ReplaceLineEndings("\n"));

		app.Phone.WaitFor("Your course completion has been sent.");
		app.Phone.Enter("Name on the certificate", "Pat Lee");
		var opened = HandedOff(() => app.Phone.Tap("Print Certificate"));
		Assert.EndsWith(".pdf (Certificate of Completion)", opened);
		// The hand-off reads "open file <path> (Certificate of Completion)". The range strips the
		// prefix and the suffix to leave the PDF's path.
		var reader = new iTextSharp.text.pdf.PdfReader(opened["open file ".Length..^" (Certificate of Completion)".Length]);
		Assert.Equal(("Pat Lee", "Safe Lifting", "SL-101"), (reader.AcroFields.GetField("Name"), reader.AcroFields.GetField("CourseTitle"), reader.AcroFields.GetField("CourseNumber")));
		// Closed to release the PDF file.
		reader.Close();

		// Both are remembered: a later start offers the certificate again, not the forms
		app.Start();
		// After the restart the app opens on the course's welcome page again.
		app.Phone.WaitFor(Welcome);
		app.Phone.Link("app://BeginCourse");
		var completion = app.Phone.WaitFor("[Reprint Certificate]");
		Assert.Contains("Your course completion has been sent.", completion);
		Assert.DoesNotContain("[Print Certificate]", completion);
	}

	[Fact]
	public void TheTimedLockHoldsTheNextModuleAndTheCompletionFormChecksNameAndId()
	{
		using var app = new App().Install("Learning Course", Welcome);
		// The course with a day between modules
		using (var db = new SqliteConnection($"Data Source={Path.Combine(app.DataFolder, "appdata", "YOUR_REST_APP_ID", "7_0", "course", "Databases", "course.db")};Pooling=False"))
		{
			db.Open();
			using var command = db.CreateCommand();
			command.CommandText = "UPDATE ApplicationSetting SET SettingValue = '24' WHERE SettingName = 'HoursToLockCourseModules'";
			command.ExecuteNonQuery();
		}
		// The settings are cached by the service, so the cache is reset for the edited hour count
		// to be read.
		app.Phone.Services.GetRequiredService<IAppSettingsService>().ResetCache();

		app.Phone.Link("app://BeginCourse");
		Topic(app, "Why Lifting Matters");
		app.Phone.Tap("Next");
		Topic(app, "Key Terms");
		app.Phone.Link("app://SetLastActiveContentAsViewed");
		app.Phone.Settle();
		app.Phone.Tap("Next");
		// Module 1 is now complete, yet Module 2 stays locked for the configured 24 hours.
		app.Phone.WaitFor("Navigation Blocked: This module is locked for 24 more hours. Please try again later.");
		app.Phone.Tap("OK");
		app.Phone.Tap("Previous");
		Topic(app, "Why Lifting Matters");

		// Marks every link viewed directly, so the completion form can be reached despite the
		// timed lock.
		app.Phone.Services.GetRequiredService<IViewedContentService>().MarkAllLinksAsViewedAsync().Wait();
		app.Phone.Tap("Completion");
		app.Phone.WaitFor("Send Course Completion");
		app.Phone.Enter("Name", "Pat Lee");
		// A 5-character ID and a different confirmation are entered, so both errors show together.
		app.Phone.Enter("DoD ID", "12345");
		app.Phone.Enter("Confirm DoD ID", "1234567891");
		var errors = app.Phone.WaitFor("DoD ID fields do not match");
		Assert.Contains("DoD ID: Must be 10 characters", errors);
		// While the form shows errors, the send tap hands nothing to the device.
		Assert.Equal("(nothing handed off)", HandedOff(() => app.Phone.Tap("Send Completion")));
		// Clearing the certificate name brings up its required-field error, and printing is
		// refused in the same way.
		app.Phone.Enter("Name on the certificate", "");
		Assert.Contains("Name on the certificate: required", app.Phone.WaitFor("Name on the certificate: required"));
		Assert.Equal("(nothing handed off)", HandedOff(() => app.Phone.Tap("Print Certificate")));
	}

	[Fact]
	public void TheMenuRefusesALaterModulesLinkUntilTheModulesBeforeItAreDone()
	{
		using var app = new App().Install("Learning Course", Welcome);
		app.Phone.Settle();
		// The flyout menu bypasses Previous and Next, so the module lock must also hold on this
		// path.
		app.OpenMenuLink("Module 3: Review", "Summary");
		app.Phone.WaitFor("Navigation Blocked: Please complete the rest of the course before accessing this content.");
		app.Phone.Tap("OK");
		var viewed = app.Phone.Services.GetRequiredService<IViewedContentService>().GetAllViewedContentAsync().Result;
		// The refused link left no viewed record under either of the two IDs checked.
		Assert.DoesNotContain(viewed, v => v.CategoryId == new Guid("000000d1-0002-0000-0000-000000000003") || v.LinkId == new Guid("000000d1-0003-0000-0000-000000000004"));

		// A finished topic whose page asks to be marked viewed and to load the help page
		app.OpenMenuLink("Module 1: Basics", "Key Terms");
		app.Phone.WaitFor("-- GenericInterfacePage: Key Terms");
		// This link both marks the topic viewed and returns to the welcome page. Settle waits for
		// the mark to be stored before it is read.
		app.Phone.Link("app://SetLastActiveContentAsViewedAndLoadHelpPage");
		app.Phone.WaitFor(Welcome);
		app.Phone.Settle();
		viewed = app.Phone.Services.GetRequiredService<IViewedContentService>().GetAllViewedContentAsync().Result;
		// The record must be complete, not only started.
		Assert.Contains(viewed, v => v.LinkId == new Guid("000000d1-0003-0000-0000-000000000002") && v.ViewedContentIsComplete);
	}

	[Fact]
	public void ACourseOpenedFromAnotherConfigurationExitsBackToIt()
	{
		// Installs the default configuration, so the course is downloaded as a second
		// configuration from the Configurations menu.
		using var app = new App().Install();
		app.Phone.Menu();
		app.Phone.WaitFor("Configurations");
		app.Phone.Tap("Configurations");
		app.Phone.WaitFor("Downloads");
		app.Phone.Tap("Downloads");
		app.Phone.WaitFor("Learning Course");
		// The tap target names the download button inside the Learning Course row.
		app.Phone.Tap("Download in Learning Course");
		app.Phone.WaitFor("Learning Course\nVersion: 1.0\n[Delete]");
		app.Phone.Settle();
		app.Phone.Tap("Learning Course");
		// Opened from another configuration, the course has an Exit tab, which a course installed
		// directly does not have.
		app.Phone.WaitFor("tabs: *Course* | Completion | Exit\n" + Welcome);

		app.Phone.Tap("Exit");
		// Exit returns to the earlier configuration's Help page, and its menu is shown again.
		app.Phone.WaitFor("== GenericInterfacePage: Help");
		app.Phone.Menu();
		app.Phone.WaitFor("Getting Started");
	}

	/// <summary>Waits for a topic of the course with its Previous and Next.</summary>
	static void Topic(App app, string title) => app.Phone.WaitFor($"-- GenericInterfacePage: {title}\n[toolbar Previous]\n[toolbar Next]");
}
