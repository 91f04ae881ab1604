using System.Text;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Issue 24: the learning course (AppType LearningCourse in the Xamarin.Forms interface) opened from the start on the
// course part of the sample (welrodex.course.sql), its modules taken in order and the course completed by e-mail.
[Collection(PhoneDroidCollection.Name)]
public sealed class CourseJobTests
{
	[Fact]
	public void ACourseLocksItsLaterModuleUntilTheEarlierIsViewedAndSendsItsCompletion()
	{
		using var app = new LegacyApp().Install();
		using (var defaults = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "databases", "Database.Welrodex.db")))
			defaults.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = 'UseXamarinFormsInterface'");
		var contentPath = Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db");
		using (var content = new SQLiteConnection(contentPath))
		{
			// Only the course's modules stay: the course is complete when every link is viewed.
			content.Execute("UPDATE ApplicationSetting SET SettingValue = 'LearningCourse' WHERE SettingName = 'AppType'");
			content.Execute("INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES ('00000024-1000-0000-0000-00000000a011', 'EnableViewedContentTracking', 'bool', 'True')");
			content.Execute("DELETE FROM Category WHERE CategoryId NOT LIKE '00000024-1%'");
			content.Execute("DELETE FROM Link WHERE LinkId NOT LIKE '00000024-1%'");
		}
		var phone = app.Start();
		Assert.Contains("tabs: Courses | *Course* | Complete Course | Info", phone.WaitFor("-- AboutPage"));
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
		phone.WaitFor("-- LearningCourseNavigationInterfacePage: Course basics");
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
	}
}
