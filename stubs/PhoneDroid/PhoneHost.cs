// Phone stand-in for the older version: a start is a new process on a phone, so each start loads the phone and the app afresh in a load
// context of their own (the app keeps its state in statics); this host forwards the touches to that phone (Phone.cs).
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace WELRODEX.PhoneDroid;

public sealed class PhoneHost : IDisposable
{
	readonly object _phone;

	PhoneHost(object phone, string dataFolder)
	{
		_phone = phone;
		DataFolder = dataFolder;
	}

	public string DataFolder { get; }

	/// <summary>Everything the app handed to another app, in order (the [phone] lines, without the mark).</summary>
	public static ConcurrentQueue<string> Requests { get; } = new();

	/// <summary>The pages that appeared, in order (their type names, from the [page] lines).</summary>
	public static ConcurrentQueue<string> Pages { get; } = new();

	/// <summary>Where the phone's lines go besides the page text ([page], [phone], [dialog], [js] lines, failures).</summary>
	public static Action<string> Output { get; set; } = Console.WriteLine;

	/// <summary>Starts the app as Android does (its launcher activity), with its files under dataFolder.</summary>
	public static PhoneHost Start(string dataFolder)
	{
		var process = new Process();
		var phone = process.LoadFromAssemblyPath(typeof(PhoneHost).Assembly.Location).GetType(typeof(Phone).FullName!)!
			.GetMethod(nameof(Phone.Launch))!.Invoke(null, [Path.GetFullPath(dataFolder), (Action<string>)Write])!;
		return new PhoneHost(phone, Path.GetFullPath(dataFolder));
	}

	static void Write(string line)
	{
		if (line.StartsWith("[phone] "))
			Requests.Enqueue(line["[phone] ".Length..]);
		else if (line.StartsWith("[page] "))
			Pages.Enqueue(line["[page] ".Length..]);
		Output(line);
	}

	/// <summary>Waits until the app's work is idle and the page stops changing; returns the page as text (and hands each text shown meanwhile to changed).</summary>
	public string Settle(int timeoutMs = 20000, Action<string> changed = null) => (string)Call(nameof(Settle), timeoutMs, changed);

	/// <summary>Waits until the page shows the text; returns the page as text.</summary>
	public string WaitFor(string text, int timeoutMs = 30000) => (string)Call(nameof(WaitFor), text, timeoutMs);

	public string Show() => (string)Call(nameof(Show));

	/// <summary>Whether the app has ended (it killed its process, or the phone was turned off).</summary>
	public bool Ended => (bool)_phone.GetType().GetProperty(nameof(Ended))!.GetValue(_phone)!;

	public void Tap(string text) => Call(nameof(Tap), text);

	public void Enter(string field, string text) => Call(nameof(Enter), field, text);

	public void Pick(string field, string item) => Call(nameof(Pick), field, item);

	public void Link(string url) => Call(nameof(Link), url);

	public void Photo(string file) => Call(nameof(Photo), file);

	public void Menu() => Call(nameof(Menu));

	public void Refresh() => Call(nameof(Refresh));

	/// <summary>An assembly as the phone's process loads it (to set what a stand-in takes from the phone: its place, the addresses it knows).</summary>
	public Assembly Assembly(string name) => AssemblyLoadContext.GetLoadContext(_phone.GetType().Assembly)!.Assemblies.Single(a => a.GetName().Name == name);

	public void Back() => Call(nameof(Back));

	/// <summary>Turns the phone off (its process ends), e.g. before starting the app again on the same data folder.</summary>
	public void Dispose() => Call("Close");

	object Call(string method, params object[] args)
	{
		try
		{
			return _phone.GetType().GetMethod(method)!.Invoke(_phone, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException!).Throw();
			throw;
		}
	}

	/// <summary>The phone's process: the app, Xamarin.Forms and the stand-ins load here afresh; the runtime and Harmony are shared.</summary>
	sealed class Process() : AssemblyLoadContext("phone")
	{
		protected override Assembly Load(AssemblyName name)
		{
			var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			var shared = name.Name is "netstandard" or "mscorlib" or "0Harmony" || name.Name!.StartsWith("System.") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("MonoMod");
			return !shared && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}
}
