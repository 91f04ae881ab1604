using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The command coin log (QUAVIDOR), reached from the sample's "Unit" category (a Command link app://OpenCommandCoinLog),
// and its create page from a page's app://CreateCommandCoinLog link.
[Collection(PhoneDroidCollection.Name)]
public sealed class CommandCoinJobTests
{
	const string Unit = "talraFen://FetchCategoryContent?CategoryId=00000025-1000-0000-0000-0000000000c1";
	PhoneHost phone;

	[Fact]
	public void TwoCoinsAreLoggedOneEditedOneDeletedAndTheLogExportedAsCsvAfterItsWarning()
	{
		using var app = new LegacyApp().Install();
		phone = app.Phone;
		// A page's link opens the create page with its coin type picked.
		phone.Link("app://CreateCommandCoinLog?CoinType=Personal");
		Assert.Contains("<Coin Type: Personal>", phone.WaitFor("== CreateCommandCoinPage"));
		phone.Enter("Occasion", "Retirement");
		phone.Enter("Recipient", "CPT Pat Doe");
		phone.Enter("Justification", "Thirty years");
		phone.Tap("Log");
		phone.WaitFor("successfully saved");
		phone.Tap("Close");
		phone.WaitFor("== MainInterfacePage");

		phone.Link(Unit);
		phone.Link("link://00000025-1000-0000-0000-0000000000b1");
		phone.WaitFor("tabs: *APF* | ORF | Personal");
		phone.Tap("Personal");
		phone.WaitFor("CPT Pat Doe: ");
		phone.Tap("APF");

		// A coin without its justification is not saved: no confirmation, and the form stays.
		Log("APF", "SSG Ann Smith", null);
		Assert.DoesNotContain("**", phone.Settle(3000));
		phone.Enter("Justification", "Led the move");
		phone.Tap("Log");
		phone.WaitFor("successfully saved");
		phone.Tap("View Coins");
		Log("ORF", "Mr. Bob Jones", "Hosted the visit");
		phone.WaitFor("successfully saved");
		phone.Tap("View Coins");
		phone.WaitFor("SSG Ann Smith: ");

		phone.Tap("SSG Ann Smith");
		phone.WaitFor("== CommandCoinDetailsPage");
		phone.Enter("Justification", "Led the move, twice");
		phone.Tap("Save");
		phone.WaitFor("successfully updated");
		phone.Tap("Ok");
		phone.Tap("Close");
		phone.Tap("ORF");
		phone.WaitFor("Mr. Bob Jones: ");
		phone.Tap("Mr. Bob Jones");
		phone.WaitFor("== CommandCoinDetailsPage");
		phone.Tap("Delete");
		phone.WaitFor("Are you sure you want to delete this coin log?");
		phone.Tap("Yes");
		phone.WaitFor("-- CommandCoinListViewPage: ORF");
		Assert.DoesNotContain("Mr. Bob Jones", phone.Settle(2000));

		// The export warns first (Cancel hands nothing over), then the CSV goes to a viewer.
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Export");
		phone.WaitFor("do not transmit PII");
		phone.Tap("Cancel");
		phone.Tap("Export");
		phone.WaitFor("do not transmit PII");
		phone.Tap("Export");
		var view = LegacyApp.Wait(() => PhoneHost.Requests.Skip(requests).FirstOrDefault(r => r.EndsWith(".csv (text/csv)")));
		Assert.Single(PhoneHost.Requests.Skip(requests));
		var csv = File.ReadAllLines(view[(view.IndexOf("/files/") + 6)..view.LastIndexOf(" (")]);
		Assert.Equal("Appropriated Fund Coin Log,,,", csv[0]);
		Assert.Matches("^\"\\d\\d/\\d\\d/\\d{4}\",\"Change of command\",\"SSG Ann Smith\",\"Led the move, twice\"$", csv[2]);
		Assert.Equal(["Official Representation Fund Coin Log,,,", "Date,Occasion,\"Recipient(Name, rank/title/position)\",Justification", ",,,"], csv[4..7]);

		// Closed after its save, a coin added from the log goes back to the log.
		Log("Personal", "LT Kim Lee", "Mentoring");
		phone.WaitFor("successfully saved");
		phone.Tap("Close");
		phone.WaitFor("tabs: ");
	}

	void Log(string type, string recipient, string justification)
	{
		phone.Tap("Add");
		phone.WaitFor("== CreateCommandCoinPage");
		phone.Pick("Coin Type", type);
		phone.Enter("Occasion", "Change of command");
		phone.Enter("Recipient", recipient);
		if (justification != null)
			phone.Enter("Justification", justification);
		phone.Tap("Log");
	}
}
