/*
 * Runs the app's pages from the sample's "More" category: feedback, store rating and about. It
 * also covers the development pages, which are reached through the navigation service. Results are
 * checked in the shown text, in the device's request log, or in settings and application state.
 * Development is the only route to those pages.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Navigation;
using Device = Welrodex.Phone.Device;
using Xunit;
using static Welrodex.Tests.App;
using static Welrodex.Tests.MediaJobTests;

namespace Welrodex.Tests;

// Feedback, the store rating and the about page of the sample's "More" category (sample.media.sql),
// the preferences and the development pages.
[Collection(PhoneCollection.Name)]
public sealed class AboutJobTests
{
	[Fact]
	public void FeedbackOffersTheTicketTypesAndPrefillsAnEmailToSupport()
	{
		using var app = new App().Install();
		var before = Device.Requests.Count;
		// The last argument is the text awaited: the ticket types and Cancel on one action sheet.
		Open(app, "More", "Send Feedback", "Submit Feedback [Bug] [Feature] [Support] [Cancel]");
		app.Phone.Tap("Cancel");
		app.Phone.Settle();

		// Opening the sheet again after Cancel lets the final check show that Cancel sent no
		// e-mail, since exactly one e-mail request follows the before count.
		Open(app, "More", "Send Feedback", "Submit Feedback");
		app.Phone.Tap("Feature");
		var email = WaitForRequest(before, "e-mail");
		Assert.StartsWith($"e-mail to {Settings.BuildSettings.SupportEmail}: Welrodex - Feature Ticket\nName:", email);
		Assert.Contains("Application: Welrodex v1.0.0\nConfiguration: Sample Configuration v1.0\n", email);
		Assert.Single(Device.Requests.Skip(before), r => r.StartsWith("e-mail"));
	}

	[Fact]
	public void RatingOpensTheStorePageOfTheAppsStoreId()
	{
		using var app = new App().Install();
		var before = Device.Requests.Count;
		Open(app, "More", "Rate the App", "Rate the App");
		// The pattern accepts the store link with or without a slash before "?id=".
		Assert.Matches("^open market://details/?\\?id=com.gallaro.welrodex$", WaitForRequest(before, "open "));
	}

	[Fact]
	public void AboutShowsTheAppsVersionAndTheConfigurationsDetails()
	{
		using var app = new App().Install();
		Open(app, "More", "About This App", "Title: Sample Configuration");
		var about = app.Phone.Settle();
		Assert.Contains("== VersionPage: About This App\n", about);
		Assert.Contains("Welrodex\n1.0.0\nCurrent Configuration\nTitle: Sample Configuration\nVersion: 1.0\nLast Modified: ", about);
		// The about page offers no Update button for the current configuration.
		Assert.DoesNotContain("[Update]", about);
	}

	[Fact]
	public void TheChosenThemeIsKeptAppliedAndAppliedAgainAtTheNextStart()
	{
		using var app = new App().Install();
		Development(app, navigation => navigation.DemoPageNavigationHandler(), "== DemoPage");
		app.Phone.Tap("Preferences");
		Assert.Contains("<Select Theme: System> of Light / Dark / System", app.Phone.WaitFor("== PreferencesPage"));
		app.Phone.Pick("Select Theme", "Dark");
		// The pick both stores "Dark" in the user settings and applies AppTheme.Dark at once.
		Assert.Equal(("Dark", AppTheme.Dark), (Settings.UserSettings.Theme, Application.Current!.UserAppTheme));

		app.Start();
		app.Phone.WaitFor("== GenericInterfacePage: Help");
		// After the restart the stored theme is applied again without any pick.
		Assert.Equal(AppTheme.Dark, Application.Current!.UserAppTheme);
		Development(app, navigation => navigation.PreferencesPageNavigationHandler(), "<Select Theme: Dark>");
		app.Phone.Pick("Select Theme", "System");
		// "System" corresponds to AppTheme.Unspecified.
		Assert.Equal(AppTheme.Unspecified, Application.Current!.UserAppTheme);
	}

	[Fact]
	public void TheAppSettingsSwitchTheContentDatabasesBooleanSettings()
	{
		using var app = new App().Install();
		var page = Development(app, navigation => navigation.AppSettingsPageNavigationHandler(), "EnableTutorials");
		// Each setting is listed with its state as (on) or (off); HelpPageTitle does not appear.
		Assert.Contains("(on) EnableFavorites\n", page);
		Assert.Contains("(off) EnableTutorials\n", page);
		Assert.DoesNotContain("HelpPageTitle", page);

		app.Phone.Tap("EnableTutorials");
		// The tap's effect is awaited in the settings service before the page is reopened to show
		// (on).
		WaitUntil(() => app.Phone.Services.GetRequiredService<IAppSettingsService>().EnableTutorials);
		app.Phone.Back();
		Assert.Contains("(on) EnableTutorials\n", Development(app, navigation => navigation.AppSettingsPageNavigationHandler(), "EnableTutorials"));
	}

	[Fact]
	public void TheDemoPageOpensTheSystemLogWhichShowsTheAppsLogLinesAndExportsThem()
	{
		using var app = new App().Install();
		Development(app, navigation => navigation.DemoPageNavigationHandler(), "== DemoPage");
		app.Phone.Tap("System Log");
		const string line = "|INFORMATION|";
		// Development pushed the demo page, so the navigation service has logged this line.
		const string text = "|Welrodex.Navigation.NavigationService|Pushing Welrodex.Pages.Development.DemoPage to the modal navigation stack";
		Assert.Contains(text, app.Phone.WaitFor("== SystemLogPage"));

		var before = Device.Requests.Count;
		app.Phone.Tap("Export Log");
		// Export shares the log text, which holds both the level field and the line.
		var shared = WaitForRequest(before, "share Debug Log: ");
		Assert.Contains(line, shared);
		Assert.Contains(text, shared);
	}

	/// <summary>
	/// The program has no menu entry for its development pages: they open through its navigation service,
	/// as its own code opens them (the demo page opens the preferences and the system log).
	/// </summary>
	static string Development(App app, Action<INavigationService> open, string shown)
	{
		// The service comes from the phone's own provider, and the caller's lambda chooses the
		// page.
		open(app.Phone.Services.GetRequiredService<INavigationService>());
		return app.Phone.WaitFor(shown);
	}
}
