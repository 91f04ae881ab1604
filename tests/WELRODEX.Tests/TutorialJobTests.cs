using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Tutorials, at the first start where EnableTutorials is set (the sample's slides), from the settings menu, and
// over the feedback form (its Tutorial row).
[Collection(PhoneDroidCollection.Name)]
public sealed class TutorialJobTests
{
	[Fact]
	public void TheSlidesShowOnceAtTheStartAndFromTheMenuAndTheFeedbackTutorialOverItsForm()
	{
		using var app = new LegacyApp().Install();
		// The setting is switched on before Start, because the app reads it at startup.
		var database = Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db");
		using (var content = new SQLiteConnection(database))
			content.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = 'EnableTutorials'");
		var lines = new ConcurrentQueue<string>();
		PhoneHost.Output = lines.Enqueue;
		var phone = app.Start();
		Assert.Contains("tutorials/reference/phone/portrait/2-links.png", Slides(phone));
		phone.Link("app://CloseTutorials");
		phone.WaitFor("== MainInterfacePage");
		// Pages opened before the restart are skipped, so the check covers only the second start.
		var pages = PhoneHost.Pages.Count;
		phone = app.Start();
		phone.WaitFor("== MainInterfacePage");
		Assert.DoesNotContain("TutorialPage", PhoneHost.Pages.Skip(pages));

		phone.Link("talraFen://LoadSettingsPage");
		phone.Settle();
		// The last showSettingsPage call gives, as its first argument, the path of the settings
		// HTML.
		var settings = Regex.Match(lines.Last(l => l.Contains("showSettingsPage(")), @"showSettingsPage\('([^']+)'").Groups[1].Value;
		Assert.Contains("App://LoadTutorialPage", File.ReadAllText(settings));
		phone.Link("App://LoadTutorialPage?Reverse=false");
		Assert.Contains("tutorials/reference/phone/landscape/1-welcome.png", Slides(phone));
		phone.Link("app://CloseTutorials");
		phone.WaitFor("== MainInterfacePage");

		phone.Link("app://LoadFeedbackPage");
		Assert.Contains("tutorials/feedback/phone/portrait/1-feedback.png", Slides(phone));
		phone.Link("app://CloseTutorials");
		phone.WaitFor("== FeedbackPage");
		using var db = new SQLiteConnection(database);
		// Closing the feedback tutorial marks its Tutorial row as viewed.
		Assert.Equal(1, db.ExecuteScalar<int>("SELECT TutorialIsViewed FROM Tutorial WHERE TutorialTarget = 'Feedback'"));
	}

	static string Slides(PhoneHost phone)
	{
		phone.WaitFor("== TutorialPage");
		var page = phone.WaitFor(".html>");
		// The file path sits between "<web " (5 characters) and the next '>'.
		return File.ReadAllText(page[(page.IndexOf("<web ") + 5)..page.IndexOf('>', page.IndexOf("<web "))]);
	}
}
