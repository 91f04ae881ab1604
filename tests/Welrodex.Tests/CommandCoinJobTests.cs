/*
 * Covers the command coin log pages. A coin entered in the details form is listed under its type's
 * tab and exported as CSV through a share request. Emptying a required field blocks the save.
 * Delete, clear log and clear all logs remove one coin, one tab's coins or every coin. The tests
 * read ICommandCoinService from the phone's service provider, so what the pages show is checked
 * against what was stored, and one test seeds coins through that service before opening the log.
 */
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Device = Welrodex.Phone.Device;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// The command coin log, opened from its menu link (app://OpenCommandCoinLog).
[Collection(PhoneCollection.Name)]
public sealed class CommandCoinJobTests
{
	/// <summary>
	/// Goes through the menu's Command Coins category to the Coin Log link and waits for the tabbed
	/// page. It returns the app so a using can wrap the whole chain.
	/// </summary>
	static App OpenLog(App app)
	{
		app.Phone.Menu();
		app.Phone.WaitFor("Command Coins");
		app.Phone.Tap("Command Coins");
		app.Phone.WaitFor("Coin Log");
		app.Phone.Tap("Coin Log");
		app.Phone.WaitFor("== CommandCoinTabbedPage");
		return app;
	}

	[Fact]
	public void ALoggedCoinIsListedUnderItsTypeAndExportedToTheShareSheet()
	{
		using var app = OpenLog(new App().Install());
		app.Phone.Tap("Add");
		app.Phone.WaitFor("== CommandCoinDetailsPage");
		app.Phone.Pick("Coin Type", "ORF");
		app.Phone.Pick("Date", "12/01/2025");
		app.Phone.Enter("Occasion", "Change of command");
		app.Phone.Enter("Recipient", "Smith, John, CDR");
		// The quotes in the justification exercise the CSV escaping checked at the end.
		app.Phone.Enter("Justification", "Outstanding \"service\"");
		app.Phone.Tap("Log");
		app.Phone.WaitFor("successfully saved");
		app.Phone.Tap("Close");

		app.Phone.WaitFor("== CommandCoinTabbedPage");
		app.Phone.Tap("ORF");
		var listed = app.Phone.WaitFor("Smith, John, CDR");
		Assert.Contains("12/01/2025", listed);

		app.Phone.Tap("More");
		app.Phone.WaitFor("[Share]");
		app.Phone.Tap("Share");
		app.Phone.WaitFor("do not transmit PII");
		var before = Device.Requests.Count;
		app.Phone.Tap("Export");
		// Passing the count taken before Export makes WaitForRequest look only at requests made
		// after the tap.
		var share = WaitForRequest(before, "share file ");
		// The request reads "share file <path> (<title>)", so the path is cut between the prefix
		// and the last " (".
		var file = share["share file ".Length..share.LastIndexOf(" (")];
		Assert.EndsWith("Command_Coin_Log.csv", file);
		var lines = File.ReadAllLines(file);
		// The coin's row sits two lines below its type's section heading. Quoted fields keep the
		// commas inside the recipient, and inner quotes are doubled: Outstanding "service" becomes
		// "Outstanding ""service""".
		Assert.Equal("\"12/01/2025\",\"Change of command\",\"Smith, John, CDR\",\"Outstanding \"\"service\"\"\"",
			lines[Array.IndexOf(lines, "Official Representation Fund Coin Log,,,") + 2]);
	}

	[Fact]
	public void AnEmptiedFieldShowsItsMessageAndTheFormSavesNothing()
	{
		using var app = OpenLog(new App().Install());
		app.Phone.Tap("Add");
		app.Phone.WaitFor("== CommandCoinDetailsPage");
		app.Phone.Pick("Coin Type", "APF");
		app.Phone.Enter("Occasion", "Visit");
		app.Phone.Enter("Recipient", "Doe, Jane, LT");
		app.Phone.Enter("Justification", "Help");
		// With every field filled, no field shows the required marker.
		Assert.DoesNotContain("(required)", app.Phone.Show());

		app.Phone.Enter("Occasion", "");
		// Emptying a field shows the marker right away, before any save is tried.
		Assert.Contains("Occasion: (required)", app.Phone.Show());
		app.Phone.Tap("Log");
		Thread.Sleep(500);
		// No dialog line means no save confirmation, and the service's empty result confirms that
		// nothing was stored.
		Assert.DoesNotContain("**", app.Phone.Show());
		Assert.Empty(Coins(app).GetAsync().Result);
	}

	[Fact]
	public void DeleteRemovesOneCoinClearEmptiesTheShownTabAndClearAllEveryTab()
	{
		using var app = new App().Install();
		var coins = Coins(app);
		// Seeds four coins across three types, two of them under APF, directly through the service
		// before the log opens.
		foreach (var (type, recipient) in new[] { ("APF", "Doe"), ("APF", "Poe"), ("ORF", "Roe"), ("Personal", "Moe") })
			coins.AddUpdateAsync(new CommandCoin { CoinId = Guid.NewGuid(), CoinType = type, CoinRecipient = recipient, CoinDate = "12/01/2025", CoinOccasion = "Visit", CoinJustification = "Help" }).Wait();
		OpenLog(app);

		// Waiting for the second APF coin shows that the log opens on the APF tab.
		app.Phone.WaitFor("Poe");
		app.Phone.Tap("Doe");
		app.Phone.WaitFor("[toolbar Delete]");
		app.Phone.Tap("Delete");
		app.Phone.WaitFor("delete this coin log?");
		app.Phone.Tap("Yes");
		var list = app.Phone.WaitFor("== CommandCoinTabbedPage");
		Assert.Contains("Poe", list);
		Assert.DoesNotContain("Doe", list);

		app.Phone.Tap("More");
		app.Phone.WaitFor("[Clear log]");
		app.Phone.Tap("Clear log");
		app.Phone.WaitFor("clear the logs in APF?");
		app.Phone.Tap("Yes");
		app.Phone.WaitFor("No coins have been logged.");
		// Clear log emptied only the shown APF tab, so the ORF and Personal coins remain; they are
		// sorted for the comparison.
		Assert.Equal(["Moe", "Roe"], coins.GetAsync().Result.Select(c => c.CoinRecipient).Order());

		app.Phone.Tap("More");
		app.Phone.WaitFor("[Clear all logs]");
		app.Phone.Tap("Clear all logs");
		app.Phone.WaitFor("clear the logs in every tab?");
		app.Phone.Tap("Yes");
		// After clear all logs, the Personal tab is opened to see its empty message, and the
		// service shows no coins left.
		app.Phone.Tap("Personal");
		app.Phone.WaitFor("No coins have been logged.");
		Assert.Empty(coins.GetAsync().Result);
	}

	static ICommandCoinService Coins(App app) => app.Phone.Services.GetRequiredService<ICommandCoinService>();
}
