using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The server's configurations (ConfigurationDownloadSelectionPage), a second one's details from its icon
// (AppConfigurationDetailPage), it downloaded to external storage (ConfigurationSettingsPage), installed and booted, kept over
// a restart, the switch back to the default configuration and to it again (ConfigurationSelectionPage), and the update
// AboutPage offers.
[Collection(PhoneDroidCollection.Name)]
public sealed class ConfigurationJobTests
{
	[Fact]
	public void ASecondConfigurationIsListedDownloadedToExternalStorageBootedAndSwitchedWithTheDefaultOne()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("App://LoadConfigurationSelectionView");
		var list = phone.WaitFor("Second Configuration");
		Assert.Contains("Version 2.0", list);
		Assert.Matches(@"\d MB", list);
		phone.Tap("Settings"); // ConfigurationSettingsPage: configurations kept on external storage
		phone.Tap("(off)");
		phone.Back();
		phone.Tap("browse/badge.png"); // its icon: its details (AppConfigurationDetailPage)
		var details = phone.WaitFor("== AppConfigurationDetailPage");
		Assert.Matches(@"Last Modified: [A-Z][a-z]+day, ", details); // the date written out in full
		Assert.Contains("Comments: A second configuration to download beside the default one", details);
		phone.Back();

		phone.Tap("Second Configuration");
		phone.WaitFor("success_icon.png"); // installed: its delete button shows
		Assert.True(Directory.Exists(Path.Combine(External(app), "WELRODEX", "dev", "second", "Databases")));
		phone.Tap("Second Configuration");
		Assert.Contains("Second Configuration", Web(phone));

		// The default configuration's list of the installed configurations (ConfigurationSelectionPage) instead of the download page
		TurnOn(app, "WELRODEX/dev/default/Databases/welrodex.db", "UseConfigurationSelectionPage");
		Assert.Contains("Second Configuration", Web(phone = app.Start()));
		phone.Link("link://00000026-0000-0000-0000-0000000000b1"); // second.trb's link back: the command LoadDefaultConfiguration
		phone.Settle();
		Assert.Contains("Getting Started", Web(phone));
		phone.Link("App://LoadConfigurationSelectionView");
		phone.WaitFor("== ConfigurationSelectionPage");
		phone.Tap("Second Configuration");
		Assert.Contains("Second Configuration", Web(phone));
	}

	[Fact]
	public void TheFieldKitsCommandListsTheServersConfigurationsUnderTheGroupsOfItsGrouping()
	{
		using var app = new LegacyApp().Install();
		app.Phone.Link("link://00000026-2000-0000-0000-0000000000b1"); // app://LoadEMCMSPage?GroupingId=…
		app.Phone.WaitFor("== ConfigurationDownloadSelectionPage: Field kits");
		Assert.Matches(@"\nUnits\n.*\nSecond Configuration\n(.*\n)*Other\nField handbook\n", app.Phone.WaitFor("Field handbook"));
	}

	[Fact]
	public void TheAboutPageOffersTheServersNewerVersionOfTheBootedConfigurationAndInstallsIt()
	{
		using var app = new LegacyApp().Install();
		app.Phone.Link("emcms://content/WELRODEX/dev/second.trb");
		Assert.Matches(@"Download Second Configuration \([\d.]+ MB\)\?", app.Phone.WaitFor("[OK] [Cancel]"));
		app.Phone.Tap("OK");
		app.Phone.Settle();
		Assert.Contains("Second Configuration", Web(app.Phone));
		app.Phone.Link("link://00000026-0000-0000-0000-0000000000b1"); // back to the default configuration, from the modal page
		app.Phone.Settle();
		Assert.Contains("Getting Started", Web(app.Phone));
		app.Phone.Link("emcms://content/WELRODEX/dev/second.trb"); // installed: booted without a download
		app.Phone.Settle();
		Assert.Contains("Second Configuration", Web(app.Phone));
		TurnOn(app, "databases/Database.Welrodex.db", "UseXamarinFormsInterface");
		var package = Path.Combine(Path.GetDirectoryName(app.ReceivedFolder)!, "WELRODEX", "dev", "second.trb");
		using (var zip = ZipFile.Open(package, ZipArchiveMode.Update)) // the server's newer version
			zip.CreateEntry("Assets/newer.txt");

		var phone = app.Start();
		phone.WaitFor("There is an update available. Update now?");
		phone.Tap("No");
		phone.Menu();
		phone.Tap("Version");
		Assert.Contains("Content Version: 2.0", phone.WaitFor("[Update]"));
		phone.Tap("Update");
		phone.WaitFor("Update Successful!");
		phone.Tap("OK");
		phone.Settle(); // the main interface is built again
		phone.Menu();
		phone.Tap("Version");
		Assert.DoesNotContain("[Update]", phone.Settle());
		using var global = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "GlobalDataBase.db"));
		Assert.Equal(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(package))).ToLowerInvariant(),
			global.ExecuteScalar<string>("SELECT CurrentlyInstalledVersion FROM AppConfiguration WHERE FileName = 'second.trb'"));
	}

	// The update's background work and the pages read a configuration's type at the same time.
	[Fact]
	public void AConfigurationsTypeIsReadOnSeveralThreadsAtOnce()
	{
		var configuration = new WELRODEX.Data.Models.AppConfiguration { FileName = "second.trb" };
		Parallel.For(0, 20000, _ => Assert.Equal(WELRODEX.Data.Models.ConfigurationType.TRB, configuration.ConfigurationType));
	}

	// The list's pull-to-refresh (the phone's refresh) asks the server again and offers the update of a downloaded configuration whose
	// package changed.
	[Fact]
	public void TheConfigurationListOffersTheServersNewerVersionOfADownloadedConfigurationAfterARefresh()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("App://LoadConfigurationSelectionView");
		phone.WaitFor("Second Configuration");
		phone.Tap("Second Configuration");
		phone.WaitFor("success_icon.png");
		var package = Path.Combine(Path.GetDirectoryName(app.ReceivedFolder)!, "WELRODEX", "dev", "second.trb");
		using (var zip = ZipFile.Open(package, ZipArchiveMode.Update))
			zip.CreateEntry("Assets/newer.txt");
		Assert.DoesNotContain("Images/update", phone.Show());
		phone.Refresh();
		phone.WaitFor("Images/update");
		phone.Tap("Images/update");
		Assert.DoesNotContain("Images/update", phone.Settle());
		using var global = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "GlobalDataBase.db"));
		Assert.Equal(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(package))).ToLowerInvariant(),
			global.ExecuteScalar<string>("SELECT CurrentlyInstalledVersion FROM AppConfiguration WHERE FileName = 'second.trb'"));
	}

	/// <summary>The app's files on the phone's external storage (INativeOperations.ExternalStoragePath).</summary>
	internal static string External(LegacyApp app) =>
		Path.Combine(app.DataFolder, "external", "Android", "data", "com.gallaro.welrodex", "files");

	/// <summary>Turns a setting on in an installed database (the app's own, databases/Database.Welrodex.db, or a configuration's).</summary>
	internal static void TurnOn(LegacyApp app, string database, string setting)
	{
		using var db = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", database));
		if (db.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = ?", setting) == 0)
			db.Execute("INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES (?, ?, 'bool', 'True')", Guid.NewGuid().ToString(), setting);
	}

	/// <summary>The HTML of the main interface's web view, once it shows a page.</summary>
	internal static string Web(PhoneHost phone)
	{
		phone.WaitFor("== MainInterfacePage"); // after the disclaimer at the start after the first (a debug build accepts it by itself)
		var screen = phone.WaitFor(".html>");
		Assert.Contains("== MainInterfacePage", screen);
		return File.ReadAllText(Regex.Match(screen, "<web ([^>]+)>").Groups[1].Value);
	}
}
