// Phone stand-in: the console program that starts the app and takes the user's touches from standard input.
namespace Welrodex.Phone;

public static class Program
{
	const string Help = "touches: tap TEXT | enter FIELD TEXT | pick FIELD ITEM (a FIELD of several words in quotes: pick \"Coin Type\" ORF) | link URL | photo FILE (the next picture taken or picked) | menu | back | show | quit";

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
					case "enter" when FieldAndRest(rest) is var (field, text): host.Enter(field, text); break;
					case "pick" when FieldAndRest(rest) is var (pickerField, item): host.Pick(pickerField, item); break;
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

	/// <summary>Splits "FIELD REST", where FIELD is one word or a name of several words in double quotes.</summary>
	static (string, string) FieldAndRest(string text)
	{
		var end = text.StartsWith('"') ? text.IndexOf('"', 1) : -1;
		if (end > 0)
			return (text[1..end], text[(end + 1)..].TrimStart());
		var words = text.Split(' ', 2);
		return (words[0], words.ElementAtOrDefault(1) ?? string.Empty);
	}
}
