using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Issue 21: the older version's start on a fresh data folder, the install from the content server, and a restart.
[Collection(PhoneDroidCollection.Name)]
public sealed class StartTests
{
	[Fact]
	public void AFreshStartInstallsFromTheServerAndARestartOpensTheMainInterface()
	{
		using var app = new LegacyApp();
		var pages = PhoneHost.Pages.Count;
		Assert.Contains("<web ", app.Install().Phone.WaitFor("== MainInterfacePage"));
		Assert.Equal(["DisclaimerPage", "MainInterfacePage"], PhoneHost.Pages.Skip(pages).Where(p => p != "EmptyLoadingPage"));

		pages = PhoneHost.Pages.Count;
		app.Start().WaitFor("== MainInterfacePage");
		Assert.DoesNotContain("DisclaimerPage", PhoneHost.Pages.Skip(pages));
	}
}
