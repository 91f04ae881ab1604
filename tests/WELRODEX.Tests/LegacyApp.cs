using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class PhoneDroidCollection { public const string Name = "phone"; }

/// <summary>
/// The older version as a new user meets it: the content server stand-in on a free 127.0.0.1 port and the app launched by its
/// phone (SplashScreenActivity, MainActivity) on a data folder of its own; the variables it sets are put back.
/// </summary>
public sealed class LegacyApp : IDisposable
{
	readonly string folder = Directory.CreateTempSubdirectory("welrodex-droid-").FullName;
	readonly (string, string)[] variables = [("WELRODEX_DATA", Environment.GetEnvironmentVariable("WELRODEX_DATA")), ("WELRODEX_REST_URL", Environment.GetEnvironmentVariable("WELRODEX_REST_URL"))];
	readonly WebApplication server;

	/// <summary>configurations: where given, the list of configurations the server offers the older sample's first start in place
	/// of its own (its data folder is then one of links to the sample's files beside that list).</summary>
	public LegacyApp(string configurations = null)
	{
		var data = FindUp(Path.Combine("stubs", "ContentServer", "data"));
		if (configurations != null)
		{
			var sample = Path.Combine(data, "bucket", "WELRODEX", "dev");
			data = Path.Combine(folder, "data");
			var dev = Directory.CreateDirectory(Path.Combine(data, "bucket", "WELRODEX", "dev")).FullName;
			foreach (var entry in Directory.EnumerateFileSystemEntries(sample).Where(e => Path.GetFileName(e) != "configurations.json"))
				File.CreateSymbolicLink(Path.Combine(dev, Path.GetFileName(entry)), entry);
			File.WriteAllText(Path.Combine(dev, "configurations.json"), configurations);
		}
		server = Welrodex.ContentServer.Program.Start(["--port", "0", "--data", data, "--cache", Path.Combine(folder, "cache")]);
		Environment.SetEnvironmentVariable("WELRODEX_REST_URL", server.Urls.First() + "/webservices/");
		PhoneHost.Output = _ => { };
	}

	public string DataFolder => Path.Combine(folder, "phone");

	/// <summary>What the server received (form exports, helpdesk tickets), under its cache folder.</summary>
	public string ReceivedFolder => Path.Combine(folder, "cache", "received");

	public PhoneHost Phone { get; private set; }

	/// <summary>Starts the app on its phone, as a tap on its icon does (a running one is ended first).</summary>
	public PhoneHost Start()
	{
		Phone?.Dispose();
		return Phone = PhoneHost.Start(DataFolder);
	}

	/// <summary>A first start that installs the server's default configuration, chosen from the server's list
	/// (InitializationSelectionPage: its version and size), and opens the main interface.</summary>
	public LegacyApp Install()
	{
		Start().WaitFor("Version: 1.0");
		Phone.Tap("Version: 1.0");
		Phone.WaitFor("== MainInterfacePage");
		Phone.Settle(5000);
		return this;
	}

	public void Dispose()
	{
		Phone?.Dispose();
		server.StopAsync().GetAwaiter().GetResult();
		foreach (var (name, value) in variables)
			Environment.SetEnvironmentVariable(name, value);
		Directory.Delete(folder, recursive: true);
	}

	/// <summary>Polls until found gives a value (not null, not false) and returns it; after 20 s fails, with why's text where given.</summary>
	public static T Wait<T>(Func<T> found, Func<string> why = null)
	{
		for (var waited = 0; waited < 20000; waited += 100, Thread.Sleep(100))
			if (found() is { } value && !Equals(value, false))
				return value;
		throw new TimeoutException(why?.Invoke() ?? "never came");
	}

	/// <summary>Taps a link of the web view and returns the argument of the first call of the function named in the scripts the
	/// app then runs (lines: the phone's output): the page that script loads.</summary>
	public static string Script(ConcurrentQueue<string> lines, PhoneHost phone, string url, string function)
	{
		var count = lines.Count;
		phone.Link(url);
		return Wait(() => lines.Skip(count).Select(l => Regex.Match(l, function + @"\('([^']+)'")).FirstOrDefault(m => m.Success)?.Groups[1].Value, () => url);
	}

	static string FindUp(string relative)
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, relative)))
				return Path.Combine(dir.FullName, relative);
		throw new DirectoryNotFoundException(relative);
	}
}
