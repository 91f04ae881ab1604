/*
 * Checks the Media category's video, news feed and tutorial by driving the phone and reading the
 * app's services. The video tests move the player with SeekTo, then read the stored position and
 * the viewed record. The news feed depends on the connection flag, and the tutorial follows
 * Device.Orientation. One test rewrites the package the server has cached, so the app installs a
 * version with tutorials enabled on its first run.
 */
using System.IO.Compression;
using CommunityToolkit.Maui.Views;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Devices;
using Welrodex.Interfaces;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Device = Welrodex.Phone.Device;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// The video, the news feed and the tutorial of the sample's "Media" category (sample.media.sql).
[Collection(PhoneCollection.Name)]
public sealed class MediaJobTests
{
	/// <summary>
	/// The viewed record is looked up by this link ID, while the stored position is looked up by
	/// the video ID below.
	/// </summary>
	static readonly Guid VideoLink = new("000000a1-0003-0000-0000-000000000001");
	static readonly Guid Video = new("000000a1-000c-0000-0000-000000000001");

	[Fact]
	public void AVideoPlaysKeepsItsPlaceResumesThereAndCountsAsViewedOnceItEnds()
	{
		using var app = new App().Install();
		Open(app, "Media", "Sample Video", "Playing 00:00/00:30");
		// Opening the video creates a viewed record that is not yet complete.
		WaitUntil(() => Viewed(app) is { ViewedContentIsComplete: false });

		// The user moves on through the video: the place is kept with the video
		Player(app).SeekTo(TimeSpan.FromSeconds(12));
		// 12 of 30 seconds shows as 40 % progress.
		Assert.Contains("<progress 40 %>", app.Phone.WaitFor("Playing 00:12/00:30"));
		// The position is stored as the TimeSpan's ticks in string form: 12 s is 120,000,000
		// ticks.
		Assert.Equal(TimeSpan.FromSeconds(12).Ticks.ToString(), app.Phone.Services.GetRequiredService<IVideoService>().GetVideoAsync(Video).Result.LastTimestampWatched);

		// Opening again with a stored position asks whether to continue, and the player stays
		// stopped at 00:00 until the user answers.
		Open(app, "Media", "Sample Video", "Resume Video [Continue] [Restart] [Cancel]");
		app.Phone.WaitFor("Stopped 00:00/00:30");
		app.Phone.Tap("Continue");
		app.Phone.WaitFor("Playing 00:12/00:30");

		// Seeking to the end stops the player and completes the viewed record with a completion
		// date.
		Player(app).SeekTo(TimeSpan.FromSeconds(30));
		app.Phone.WaitFor("Stopped 00:30/00:30");
		WaitUntil(() => Viewed(app) is { ViewedContentIsComplete: true, DateCompleted: not null });
	}

	[Fact]
	public void RestartPlaysFromTheStartAndOpeningAViewedVideoAgainLeavesItViewed()
	{
		using var app = new App().Install();
		Open(app, "Media", "Sample Video", "Playing 00:00/00:30");
		Player(app).SeekTo(TimeSpan.FromSeconds(30));
		WaitUntil(() => Viewed(app) is { ViewedContentIsComplete: true });
		// Kept so the test can show that playing again does not reset the completion date.
		var completed = Viewed(app).DateCompleted;

		Open(app, "Media", "Sample Video", "Resume Video");
		app.Phone.WaitFor("Stopped 00:00/00:30");
		app.Phone.Tap("Restart");
		app.Phone.WaitFor("Playing 00:00/00:30");
		app.Phone.Settle();
		// Restart plays from 00:00 and leaves the record complete, with the same date.
		Assert.Equal((true, completed), (Viewed(app).ViewedContentIsComplete, Viewed(app).DateCompleted));
	}

	[Fact]
	public void TheNewsFeedListsTheServersItemsAndAnItemOpensInTheBrowser()
	{
		using var app = new App().Install();
		// The feed is read from the server; the page shows each item's category, title and
		// description in turn.
		var feed = Open(app, "Media", "News", "Help desk hours");
		Assert.Contains("== RssFeedPage: News\n", feed);
		Assert.Contains("Updates\nNew reference pages added\nTwo new reference pages are in the menu.\n", feed);
		Assert.Contains("Support\nHelp desk hours\nThe help desk answers from 8 to 17 on weekdays.\n", feed);

		var before = Device.Requests.Count;
		app.Phone.Tap("Help desk hours");
		// Tapping an item hands its link to the browser.
		Assert.Equal("browser https://news.example.org/2024/04/help-desk-hours", WaitForRequest(before, "browser"));
	}

	[Fact]
	public void WithoutAConnectionTheNewsFeedShowsTheAppsMessage()
	{
		using var app = new App().Install();
		// Offline, the feed shows the app's no-connection message. Online is restored in finally
		// because the device is shared.
		Device.Online = false;
		try
		{
			Assert.Contains("No results found", Open(app, "Media", "News", "You need an active connection"));
		}
		finally
		{
			Device.Online = true;
		}
	}

	[Fact]
	public void TheTutorialShowsThePagesForHowThePhoneIsHeldAndCloses()
	{
		using var app = new App().Install();
		// In portrait the tutorial shows the portrait images, then its close button.
		Assert.Matches(@"reference/phone/portrait/01\.svg>\n<image File: \S+/reference/phone/portrait/02\.svg>\n\[Close Tutorial\]",
			Open(app, "Media", "Tutorial", "== TutorialPage"));
		try
		{
			// Turning the device redraws the tutorial with the landscape images.
			Device.Orientation = DisplayOrientation.Landscape;
			Assert.Matches(@"phone/landscape/01\.svg>\n<image File: \S+/phone/landscape/02\.svg>\n", app.Phone.WaitFor("landscape/02.svg"));
		}
		finally
		{
			Device.Orientation = DisplayOrientation.Portrait;
		}

		app.Phone.Tap("Close Tutorial");
		app.Phone.WaitFor("== FlyoutPageMenu");
		// Closing the tutorial records in the user settings that it was seen.
		Assert.True(Settings.UserSettings.TutorialViewedOnce);
	}

	[Fact]
	public void AConfigurationWithTutorialsOpensThemOnItsFirstRunThenTheWelcomePage()
	{
		// No Install here: the served package is changed first, and the configuration is then
		// picked as a new user would pick it.
		using var app = new App();
		EnableTutorialsInTheServedSample(app);
		app.Phone.WaitFor("[toolbar Accept]");
		app.Phone.Settle();
		app.Phone.Tap("Accept");
		app.Phone.WaitFor("Sample Configuration");
		app.Phone.Settle();
		app.Phone.Tap("Sample Configuration");
		// With tutorials enabled, picking the configuration opens the tutorial before the Help
		// page.
		Assert.Contains("phone/portrait/01.svg", app.Phone.WaitFor("== TutorialPage"));

		app.Phone.Tap("Close Tutorial");
		app.Phone.WaitFor("== GenericInterfacePage: Help");
	}

	/// <summary>Opens a link of a menu category, as the user does; returns the page once it shows the given text.</summary>
	internal static string Open(App app, string category, string link, string shown)
	{
		app.OpenMenuLink(category, link);
		return app.Phone.WaitFor(shown);
	}

	/// <summary>The shown video's player (the user moves through the video with its position).</summary>
	static MediaElement Player(App app) => app.Phone.Elements(app.Phone.CurrentPage).OfType<MediaElement>().Single();

	/// <summary>
	/// Looks up the viewed record with a Link built from only the video link's ID.
	/// </summary>
	static ViewedContent Viewed(App app) =>
		app.Phone.Services.GetRequiredService<IViewedContentService>().GetViewedContentForLink(new Link { LinkId = VideoLink }).Result;

	/// <summary>Turns the sample's EnableTutorials setting on in the package this test's content server serves.</summary>
	static void EnableTutorialsInTheServedSample(App app)
	{
		// The fixture folder: the parent of the app's data folder, which also holds the server's
		// cache.
		var folder = Path.GetDirectoryName(app.DataFolder)!;
		var database = Path.Combine(folder, "sample.db");
		// The cached package is edited in place; in Update mode the archive is written back when
		// it is disposed at the end of the method.
		using var zip = ZipFile.Open(Path.Combine(folder, "cache", PhoneFixture.SampleFileKey), ZipArchiveMode.Update);
		var entry = zip.GetEntry("Databases/sample.db")!;
		// SQLite cannot open a database inside a zip, so the entry is extracted, edited and put
		// back.
		entry.ExtractToFile(database);
		// Pooling=False closes the file on dispose, before it is added back to the zip.
		using (var connection = new SqliteConnection($"Data Source={database};Pooling=False"))
		{
			connection.Open();
			using var command = connection.CreateCommand();
			command.CommandText = "UPDATE ApplicationSetting SET SettingValue = $value WHERE SettingName = $name";
			command.Parameters.AddWithValue("$value", "True");
			command.Parameters.AddWithValue("$name", "EnableTutorials");
			command.ExecuteNonQuery();
		}
		// The old entry is removed first so the archive does not hold two entries with the same
		// name.
		entry.Delete();
		zip.CreateEntryFromFile(database, "Databases/sample.db");
	}
}
