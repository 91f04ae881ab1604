// Phone stand-in for the older version: the console program that starts the app as Android does and takes the user's touches from standard input.
namespace WELRODEX.PhoneDroid;

public static class Program
{
	const string Help = "touches: tap TEXT | enter FIELD TEXT | pick FIELD ITEM (a FIELD of several words in quotes: pick \"Coin Type\" ORF) | link URL | photo FILE (the next picture taken or picked) | menu | refresh (the list's pull-to-refresh) | back | show | quit";

	public static int Main(string[] args)
	{
		Console.WriteLine(Help);
		var host = PhoneHost.Start(args.ElementAtOrDefault(0) ?? ".data/phonedroid");
		host.Settle(changed: Console.Write);
		string line;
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
					case "photo": host.Photo(rest); break;
					case "menu": host.Menu(); break;
					case "refresh": host.Refresh(); break;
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
			host.Settle(changed: Console.Write);
			if (host.Ended)
				return 0;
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
