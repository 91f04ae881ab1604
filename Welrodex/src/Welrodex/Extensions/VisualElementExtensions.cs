namespace Welrodex.Extensions;

public static class VisualElementExtensions
{
    /// <summary>
	/// Animates the color change of the visual element's BackgroundColor.
	/// </summary>
	/// <returns>A task for use in await</returns>
	/// <param name="self"> VisualElement on which to work.</param>
	/// <param name="fromColor">Color from which to start.</param>
	/// <param name="toColor">Color at which to end.</param>
	/// <param name="callback">An action to call for each color tick.</param>
	/// <param name="length">Length of the animation in milliseconds</param>
	/// <param name="easing">The easing function. If <see langword="null" />, then <see cref="P:Microsoft.Maui.Easing.Linear" /> will be used.</param>
	public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250U, Easing easing = null)
	{
		return ColorAnimation(self, "ColorTo", t => Color.FromRgba(fromColor.Red + t * (toColor.Red - fromColor.Red), fromColor.Green + t * (toColor.Green - fromColor.Green), fromColor.Blue + t * (toColor.Blue - fromColor.Blue), fromColor.Alpha + t * (toColor.Alpha - fromColor.Alpha)), callback, length, easing);
	}

	static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
	{
		if (easing == null)
		{
			easing = Easing.Linear;
		}

		TaskCompletionSource<bool> animResult = new();
		element.Animate(name, transform, callback, 16U, length, easing, (_, c) => animResult.SetResult(c), null);
		return animResult.Task;
	}
}
