using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The older version's start on a fresh data folder: the server's configurations listed (InitializationSelectionPage,
// as the shipped database's UseConfigurationSelectionPage asks), the one chosen installed (InitializationPage) and booted, the disclaimer at the
// next start, and a start after that, which the back button closes; a server that lists none leaves the install to the disclaimer.
[Collection(PhoneDroidCollection.Name)]
public sealed class StartTests
{
	[Fact]
	public void AFreshStartInstallsTheConfigurationChosenFromTheServersListAndTheNextStartShowsTheDisclaimer()
	{
		using var app = new LegacyApp();
		var pages = PhoneHost.Pages.Count;
		Assert.Contains("Version: 2.0: Download Size: ", app.Start().WaitFor("Version: 1.0: Download Size: "));
		// The second configuration (the other tests install the default one): it boots now and at the next start.
		app.Phone.Tap("Version: 2.0");
		Assert.Contains("categoryTitle=\"Second Configuration\"", ConfigurationJobTests.Web(app.Phone));
		Assert.Equal(["InitializationSelectionPage", "InitializationPage", "MainInterfacePage"], PhoneHost.Pages.Skip(pages).Where(p => p != "EmptyLoadingPage").Distinct());

		app.Phone.Settle(5000);
		pages = PhoneHost.Pages.Count;
		app.Start();
		Assert.Contains("categoryTitle=\"Second Configuration\"", ConfigurationJobTests.Web(app.Phone)); // a debug build accepts the disclaimer by itself (WelrodexShared.IsDebug)
		Assert.Contains("DisclaimerPage", PhoneHost.Pages.Skip(pages));
		pages = PhoneHost.Pages.Count;
		app.Start().WaitFor("== MainInterfacePage");
		Assert.DoesNotContain("DisclaimerPage", PhoneHost.Pages.Skip(pages));

		// The back button on the main interface: its page hands the press on (it runs no scripts here: the link it sends), and the app closes.
		var requests = PhoneHost.Requests.Count;
		app.Phone.Back();
		app.Phone.Link("talraFen://DoNativeBackButton");
		LegacyApp.Wait(() => PhoneHost.Requests.Skip(requests).Contains("the app's activity closes: the home screen shows"));
	}

	[Fact]
	public void WhenTheServerListsNoConfigurationsTheDisclaimerInstallsItsDefaultOne()
	{
		using var app = new LegacyApp("""{ "Configurations": [] }""");
		var pages = PhoneHost.Pages.Count;
		app.Start().WaitFor("== MainInterfacePage");
		app.Phone.Settle();
		Assert.Equal(["InitializationSelectionPage", "DisclaimerPage", "MainInterfacePage"], PhoneHost.Pages.Skip(pages).Where(p => p != "EmptyLoadingPage").Distinct());
	}
}
