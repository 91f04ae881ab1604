// Phone stand-in for the older version: the platform parts of Xamarin.Essentials that the app calls (its reference assembly throws here);
// what they hand to another app (the share sheet) is a [phone] line.
using HarmonyLib;
using Xamarin.Essentials;

namespace WELRODEX.PhoneDroid;

static class Essentials
{
	static Action<string> _output = Console.WriteLine;

	public static void Install(Action<string> output)
	{
		_output = output;
		var harmony = new Harmony("welrodex.phonedroid.essentials");
		void Patch(Type type, string method, string prefix, params Type[] parameters) =>
			harmony.Patch(AccessTools.Method(type, method, parameters), prefix: new HarmonyMethod(typeof(Essentials), prefix));
		Patch(typeof(Share), "PlatformRequestAsync", nameof(ShareText), typeof(ShareTextRequest));
		Patch(typeof(Share), "PlatformRequestAsync", nameof(ShareFiles), typeof(ShareMultipleFilesRequest));
		Patch(typeof(AppInfo), "PlatformGetName", nameof(AppName));
	}

	static bool ShareText(ShareTextRequest __0, ref Task __result) => Handoff($"share {__0.Title}: {__0.Text} {__0.Uri}", ref __result);

	static bool ShareFiles(ShareMultipleFilesRequest __0, ref Task __result) => Handoff($"share file {string.Join(", ", __0.Files.Select(f => f.FullPath))} ({__0.Title})", ref __result);

	static bool Handoff(string line, ref Task __result)
	{
		_output("[phone] " + line);
		__result = Task.CompletedTask;
		return false;
	}

	static bool AppName(ref string __result)
	{
		__result = "WELRODEX";
		return false;
	}
}
