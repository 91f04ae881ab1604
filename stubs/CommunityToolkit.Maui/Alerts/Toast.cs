// Stand-in for CommunityToolkit.Maui (not served here): a toast, which a phone shows briefly; here it is written to the console.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

public sealed class Toast : IToast
{
	public string Text { get; private init; } = string.Empty;

	public ToastDuration Duration { get; private init; }

	/// <summary>Every toast shown, in order.</summary>
	public static List<string> Shown { get; } = [];

	public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
		new Toast { Text = message, Duration = duration };

	public Task Show(CancellationToken token = default)
	{
		lock (Shown) Shown.Add(Text);
		Console.WriteLine($"[toast] {Text}");
		return Task.CompletedTask;
	}
}
