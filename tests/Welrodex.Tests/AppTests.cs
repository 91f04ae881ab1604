using Microsoft.AspNetCore.Builder;
using Welrodex.Phone;
using Device = Welrodex.Phone.Device;
using Xunit;

namespace Welrodex.Tests;

/// <summary>
/// The program as a user meets it: the content server stand-in on a free 127.0.0.1 port and the app on
/// the phone stand-in, started as the program starts, on a data folder of its own.
/// </summary>
public sealed class App : IDisposable
{
	readonly string _folder = Directory.CreateTempSubdirectory("welrodex-app-").FullName;
	readonly WebApplication _server;

	public PhoneHost Phone { get; private set; }

	public string DataFolder => Path.Combine(_folder, "phone");

	public App()
	{
		_server = ContentServer.Program.Start(["--port", "0", "--data", PhoneFixture.DataFolder, "--cache", Path.Combine(_folder, "cache")]);
		Environment.SetEnvironmentVariable("WELRODEX_REST_URL", _server.Urls.First() + ContentServer.Program.RestBase);
		Device.Output = _ => { };
		Phone = Start();
	}

	/// <summary>Starts the program again on the same data folder, as after closing it.</summary>
	public PhoneHost Start() => Phone = PhoneHost.Start(DataFolder, Path.Combine(AppContext.BaseDirectory, "Package"));

	/// <summary>Accepts the disclaimer and installs the sample configuration (or the one titled), as a new user does; waits for its first page.</summary>
	public App Install(string title = "Sample Configuration", string firstPage = "== GenericInterfacePage: Help")
	{
		Phone.WaitFor("[toolbar Accept]");
		Phone.Settle();
		Phone.Tap("Accept");
		Phone.WaitFor(title);
		Phone.Settle();
		Phone.Tap(title);
		Phone.WaitFor(firstPage);
		return this;
	}

	/// <summary>Opens the menu (unless it shows), then a link of a category. The menu may be rebuilt (collapsed) while the app refreshes it
	/// after a start, so the category is tapped again until its link shows.</summary>
	public void OpenMenuLink(string category, string link)
	{
		if (Phone.CurrentPage is not Pages.Flyout.FlyoutPageMenu)
			Phone.Menu();
		Phone.WaitFor(category);
		for (var tries = 0; !Phone.Settle().Contains(link) && tries < 5; tries++)
			Phone.Tap(category);
		Phone.Tap(link);
	}

	/// <summary>The file the page's web view loads, once the page shows it (its source may be set after its title).</summary>
	public string WebFile(string page)
	{
		string line = null;
		WaitUntil(() => Phone.Show() is var shown && shown.Contains(page) && (line = shown.Split('\n').FirstOrDefault(l => l.StartsWith("<web "))) != null);
		return line["<web ".Length..].TrimEnd('>', '\r').Replace("file://", string.Empty);
	}

	/// <summary>Waits (30 s at most) until the condition holds.</summary>
	public static void WaitUntil(Func<bool> condition)
	{
		for (var waited = 0; !condition(); waited += 100)
		{
			Assert.True(waited < 30000, "timed out");
			Thread.Sleep(100);
		}
	}

	/// <summary>Does what the touch does and returns what the app handed to another app for it.</summary>
	public static string HandedOff(Action touch)
	{
		var before = Device.Requests.Count;
		touch();
		for (var waited = 0; waited < 10000 && Device.Requests.Count == before; waited += 100)
			Thread.Sleep(100);
		return Device.Requests.Skip(before).FirstOrDefault() ?? "(nothing handed off)";
	}

	/// <summary>Waits for the app to hand another app a request that starts so (one made after the first `after`) and returns it.</summary>
	public static string WaitForRequest(int after, string start)
	{
		WaitUntil(() => Device.Requests.Skip(after).Any(r => r.StartsWith(start)));
		return Device.Requests.Skip(after).First(r => r.StartsWith(start));
	}

	public void Dispose()
	{
		// The app's own work (an install's last steps, a refresh) ends with its process on a phone; here it ends before the next test's phone starts.
		Phone.Settle(5000);
		_server.StopAsync().GetAwaiter().GetResult();
		Directory.Delete(_folder, recursive: true);
	}
}

// The program's start.
[Collection(PhoneCollection.Name)]
public sealed class StartTests
{
	[Fact]
	public void FirstStartShowsTheDisclaimerAndAfterTheInstallARestartOpensTheMenu()
	{
		using var app = new App();
		Assert.Contains("== DisclaimerPage", app.Phone.WaitFor("Disclaimer"));

		app.Install();
		app.Start();
		app.Phone.WaitFor("== GenericInterfacePage: Help");
		app.Phone.Menu();
		var menu = app.Phone.WaitFor("Getting Started");
		Assert.Contains("== FlyoutPageMenu", menu);
		Assert.Contains("Contact", menu);
	}

	[Fact]
	public void FailedInstallShowsTheAppsMessage()
	{
		using var app = new App();
		app.Phone.Settle();
		app.Phone.Tap("Accept");
		app.Phone.WaitFor("Sample Configuration");
		app.Phone.Settle();
		Device.Online = false;
		try
		{
			app.Phone.Tap("Sample Configuration");
			Assert.Contains("You need an active connection", app.Phone.WaitFor("active connection"));
		}
		finally
		{
			Device.Online = true;
		}
	}
}
