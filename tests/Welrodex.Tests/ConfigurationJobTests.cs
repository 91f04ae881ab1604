/*
 * Covers content configurations from the user's side: choosing one at first start and switching
 * later, the downloads page's install, cancel, delete and download-everything actions, update
 * offers after the served package changes, and the app's messages when a download or update fails.
 * The helpers read installed records through IAppConfigurationService, keyed by Folder plus the
 * zip's name. They change the zip in this test's own server cache, so the server offers a newer
 * version. A configuration's row on the downloads page is the text between its title line and the
 * next [Info].
 */
using System.IO.Compression;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Device = Welrodex.Phone.Device;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// Choosing, downloading, switching and updating content configurations.
[Collection(PhoneCollection.Name)]
public sealed class ConfigurationJobTests
{
	/// <summary>
	/// The prefix shared by the configurations' file keys, the server cache's paths and the
	/// installed folders.
	/// </summary>
	const string Folder = "YOUR_REST_APP_ID/7_0/";

	[Fact]
	public void AChosenConfigurationIsInstalledRecordedAndShownAndAnotherCanBeChosenLater()
	{
		using var app = new App();
		app.Phone.Settle();
		app.Phone.Tap("Accept");
		app.Phone.WaitFor("Second Configuration");
		var offered = app.Phone.Settle();
		// Each offered configuration shows its version and download size under its title.
		Assert.Contains("Sample Configuration\nVersion: 1.0\nDownload size: ", offered);

		app.Phone.Tap("Sample Configuration");
		app.Phone.WaitFor("== GenericInterfacePage: Help");
		var sample = Configuration(app, "sample.zip");
		// The tuple checks two things at once: the installed version is recorded as the package's
		// ETag, and the chosen package is flagged as the one chosen at selection.
		Assert.Equal((sample.ETag, true), (sample.CurrentlyInstalledVersion, sample.IsInitializationSelectionConfiguration));
		app.Phone.Menu();
		Assert.Contains("Getting Started", app.Phone.WaitFor("Configurations"));
		app.Phone.Menu();
		Open(app, "Change Configuration", "== InitializationSelectionPage");

		app.Phone.Tap("Second Configuration");
		app.Phone.WaitFor("== GenericInterfacePage: Second Help");
		app.Phone.Menu();
		app.Phone.WaitFor("Second Topics");
		// After the switch, the user settings name the second configuration as the last one
		// booted.
		Assert.Equal(Configuration(app, "second.zip").AppConfigurationId.ToString(), Settings.UserSettings.LastBootedAppConfigurationId);
	}

	[Fact]
	public void TheDownloadsInstallCancelShowDeleteDownloadEverythingAndSwitch()
	{
		using var app = new App().Install();
		var list = Open(app, "Downloads", "Reference Configurations");
		// (.|\n)* allows any rows between the titles, so only their order and the Other heading
		// are checked.
		Assert.Matches("Reference Configurations\nSample Configuration\n(.|\n)*Second Configuration\n(.|\n)*Other\n", list);

		app.Phone.Tap("Download in Second Configuration");
		app.Phone.WaitFor("Installing…");
		app.Phone.Tap("Cancel");
		// Cancel puts the row back to Download. The 2.5 s wait checks that no dialog turns up late
		// for the cancelled install.
		WaitForRow(app, "Second Configuration", "[Download]");
		Thread.Sleep(2500);
		Assert.Null(app.Phone.OpenDialog);

		app.Phone.Tap("Download in Second Configuration");
		WaitForRow(app, "Second Configuration", "[Delete]");
		app.Phone.Tap("Info in Second Configuration");
		Assert.Contains("Content Version: 1.0", app.Phone.WaitFor("Comments: A second reference configuration"));
		app.Phone.Back();

		app.Phone.WaitFor("== AppConfigurationManagerPage");
		app.Phone.Tap("Delete in Second Configuration");
		app.Phone.WaitFor("Are you sure you want to delete Second Configuration?");
		app.Phone.Tap("Yes");
		WaitForRow(app, "Second Configuration", "[Download]");
		// Deleting a configuration also removes its installed folder.
		Assert.False(Directory.Exists(Installed(app, "second")));

		Open(app, "Download Everything", "== GenericInterfacePage: Download Everything");
		app.Phone.Link("app://DownloadAllConfigurations");
		app.Phone.WaitFor("== AppConfigurationManagerPage");
		WaitForRow(app, "Second Configuration", "[Delete]");
		WaitForRow(app, "Learning Course", "[Delete]");
		WaitForRow(app, "TeldeNor Occupations", "[Delete]");
		app.Phone.Settle();

		// Tapping a downloaded configuration's title switches the app to it.
		app.Phone.Tap("Second Configuration");
		app.Phone.WaitFor("== GenericInterfacePage: Second Help");
		app.Phone.Menu();
		app.Phone.WaitFor("Second Topics");
	}

	[Fact]
	public void ANewerVersionOnTheServerIsOfferedAtStartAndOnTheAboutPageAndInstalled()
	{
		using var app = new App().Install();
		// ChangeServedPackage returns the new zip's MD5, which becomes the recorded installed
		// version once the update finishes.
		var eTag = ChangeServedPackage(app, "sample.zip", "updated");
		// The restart is what checks the server and offers the newer version.
		app.Start();
		app.Phone.WaitFor("Do you want to update Sample Configuration to the newest version of: 1.0?");
		app.Phone.Tap("Yes");
		WaitUntil(() => Configuration(app, "sample.zip").CurrentlyInstalledVersion == eTag);
		Assert.True(File.Exists(Path.Combine(Installed(app, "sample"), "Assets", "html", "updated.html")));
		// The update's popup has to close before the next step, or the About page would open under
		// it.
		WaitUntil(() => !app.Phone.Show().Contains("-- popup"));
		app.Phone.Settle();

		eTag = ChangeServedPackage(app, "sample.zip", "updated-again");
		Open(app, "About", "[Update]");
		app.Phone.Tap("Update");
		app.Phone.WaitFor("Do you want to update Sample Configuration to the newest version of: 1.0?");
		app.Phone.Tap("Yes");
		WaitUntil(() => Configuration(app, "sample.zip").CurrentlyInstalledVersion == eTag);
		Assert.True(File.Exists(Path.Combine(Installed(app, "sample"), "Assets", "html", "updated-again.html")));
	}

	[Fact]
	public void AChangedPackageAndALostConnectionEndInTheAppsMessages()
	{
		using var app = new App().Install();
		Open(app, "Downloads", "Reference Configurations");
		// Appending text makes the served zip differ from the package listed earlier. The app
		// reports a download error and records no installed version.
		File.AppendAllText(Served(app, "second.zip"), "changed");
		app.Phone.Tap("Download in Second Configuration");
		app.Phone.WaitFor("Download Error: Failed to download Second Configuration. Please try again later.");
		app.Phone.Tap("OK");
		WaitForRow(app, "Second Configuration", "[Download]");
		Assert.Null(Configuration(app, "second.zip").CurrentlyInstalledVersion);

		// Device.Online is static, so the finally restores it even if an assertion fails and later
		// tests keep their connection.
		Device.Online = false;
		try
		{
			app.Phone.Tap("Download in Second Configuration");
			app.Phone.WaitFor("You need an active connection");
			app.Phone.Tap("OK");
		}
		finally
		{
			Device.Online = true;
		}

		// The about page knows of the newer sample; the package changes again before the update is tapped
		app.Phone.Back();
		ChangeServedPackage(app, "sample.zip", "updated");
		var installed = Configuration(app, "sample.zip").CurrentlyInstalledVersion;
		Open(app, "About", "[Update]");
		// The About page learned of the first change, but the package changes again before Update
		// is tapped. The update ends in the error message, and the recorded version stays as it
		// was.
		ChangeServedPackage(app, "sample.zip", "updated-again");
		app.Phone.Tap("Update");
		app.Phone.WaitFor("Update Available");
		app.Phone.Tap("Yes");
		app.Phone.WaitFor("There was an error updating the requested file.");
		app.Phone.Tap("OK");
		app.Phone.Tap("Close");
		Assert.Equal(installed, Configuration(app, "sample.zip").CurrentlyInstalledVersion);
	}

	/// <summary>Opens a link of the menu's Configurations category and waits for the page it opens.</summary>
	static string Open(App app, string link, string shown)
	{
		app.OpenMenuLink("Configurations", link);
		return app.Phone.WaitFor(shown);
	}

	/// <summary>
	/// Blocks on the service call with .Result and returns the record stored under Folder plus the
	/// file name.
	/// </summary>
	static AppConfiguration Configuration(App app, string fileName) =>
		app.Phone.Services.GetRequiredService<IAppConfigurationService>().GetByFileKeyAsync(Folder + fileName).Result;

	/// <summary>
	/// An installed package's folder is named like its zip without the extension, under appdata in
	/// the phone's data folder.
	/// </summary>
	static string Installed(App app, string name) => Path.Combine(app.DataFolder, "appdata", Folder, name);

	/// <summary>The package as this test's content server serves it (packed into the fixture's cache).</summary>
	static string Served(App app, string fileName) => Path.Combine(Path.GetDirectoryName(app.DataFolder)!, "cache", Folder, fileName);

	/// <summary>A newer version of a served package: one page more; returns its MD5 (the ETag the server lists).</summary>
	static string ChangeServedPackage(App app, string fileName, string page)
	{
		// Update mode lets a new page entry be added to the existing zip. The writer closes before
		// the zip does, so the entry is complete when the archive is written.
		using (var zip = ZipFile.Open(Served(app, fileName), ZipArchiveMode.Update))
		using (var writer = new StreamWriter(zip.CreateEntry($"Assets/html/{page}.html").Open()))
			writer.Write($"<p>{page}</p>");
		// The hash is taken only after the zip is closed, so it covers the final bytes;
		// ToLowerInvariant gives lowercase hex.
		using var stream = File.OpenRead(Served(app, fileName));
		return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(stream)).ToLowerInvariant();
	}

	/// <summary>Waits until the row of a configuration in the downloads shows the given button.</summary>
	static void WaitForRow(App app, string title, string button) => WaitUntil(() =>
	{
		var shown = app.Phone.Show();
		// Looks for the title as a whole line. If it is missing, start is -1 and the row does not
		// count as showing the button.
		var start = shown.IndexOf(title + "\n", StringComparison.Ordinal);
		// Cuts the screen text from the title to the next [Info] so that another row's button
		// cannot match.
		return start >= 0 && shown[start..shown.IndexOf("[Info]", start, StringComparison.Ordinal)].Contains(button);
	});
}
