// Phone stand-in: the console program that starts the app and takes the user's touches from standard input.
namespace Welrodex.Phone;

public static class Program
{
	const string Help = "touches: tap TEXT | enter FIELD TEXT | pick FIELD ITEM | link URL | photo FILE (the next picture taken or picked) | menu | back | show | quit";

	public static int Main(string[] args)
	{
		var data = Path.GetFullPath(args.ElementAtOrDefault(0) ?? Environment.GetEnvironmentVariable("WELRODEX_DATA") ?? ".data/phone");
		var package = Path.Combine(AppContext.BaseDirectory, "Package");
		var host = PhoneHost.Start(data, package);
		Console.WriteLine(Help);
		Console.Write(host.Settle());
		string? line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', 2);
			var rest = words.ElementAtOrDefault(1) ?? string.Empty;
			try
			{
				switch (words[0])
				{
					case "tap": host.Tap(rest); break;
					case "enter": host.Enter(rest.Split(' ', 2)[0], rest.Split(' ', 2).ElementAtOrDefault(1) ?? string.Empty); break;
					case "pick": host.Pick(rest.Split(' ', 2)[0], rest.Split(' ', 2).ElementAtOrDefault(1) ?? string.Empty); break;
					case "link": host.Link(rest); break;
					case "photo": Device.NextPhoto = Path.GetFullPath(rest); break;
					case "menu": host.Menu(); break;
					case "back": host.Back(); break;
					case "show": break;
					case "quit": return 0;
					case "": continue;
					default: Console.WriteLine(Help); continue;
				}
			}
			catch (Exception exception)
			{
				Console.WriteLine($"! {exception.GetBaseException().Message}");
			}
			Console.Write(host.Settle());
		}
		return 0;
	}
}
