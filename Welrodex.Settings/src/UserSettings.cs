/*
 * Keeps user flags and last-used identifiers in the default MAUI preferences store, with one key
 * per property. Each getter and setter goes straight to the store without caching, so values
 * persist across app restarts until ClearEverything wipes them. A key that was never written reads
 * back as false for flags and as an empty string for text.
 */
using Microsoft.Maui.Storage;

namespace Welrodex.Settings;

public static class UserSettings
{
	/// <summary>
	/// Fetched on each use, so every property below works through this one store.
	/// </summary>
	static IPreferences Preferences => Microsoft.Maui.Storage.Preferences.Default;

	public static bool AppIsInstalled
	{
		// The key comes from nameof, so renaming a property leaves values stored under the old
		// name unreachable.
		get => Preferences.Get(nameof(AppIsInstalled), false);
		set => Preferences.Set(nameof(AppIsInstalled), value);
	}

	public static bool DisclaimerIsAccepted
	{
		get => Preferences.Get(nameof(DisclaimerIsAccepted), false);
		set => Preferences.Set(nameof(DisclaimerIsAccepted), value);
	}

	public static bool TutorialViewedOnce
	{
		get => Preferences.Get(nameof(TutorialViewedOnce), false);
		set => Preferences.Set(nameof(TutorialViewedOnce), value);
	}

	public static string CurrentConfigRelativeFolder
	{
		get => Preferences.Get(nameof(CurrentConfigRelativeFolder), string.Empty);
		set => Preferences.Set(nameof(CurrentConfigRelativeFolder), value);
	}

	public static string LastBootedAppConfigurationId
	{
		get => Preferences.Get(nameof(LastBootedAppConfigurationId), string.Empty);
		set => Preferences.Set(nameof(LastBootedAppConfigurationId), value);
	}

	public static string LastPlayedVideoId
	{
		get => Preferences.Get(nameof(LastPlayedVideoId), string.Empty);
		set => Preferences.Set(nameof(LastPlayedVideoId), value);
	}

	public static string LastPlayedVideoTimestamp
	{
		get => Preferences.Get(nameof(LastPlayedVideoTimestamp), string.Empty);
		set => Preferences.Set(nameof(LastPlayedVideoTimestamp), value);
	}

	public static string Theme
	{
		get => Preferences.Get(nameof(Theme), string.Empty);
		set => Preferences.Set(nameof(Theme), value);
	}

	public static bool UseExternalStorage
	{
		get => Preferences.Get(nameof(UseExternalStorage), false);
		set => Preferences.Set(nameof(UseExternalStorage), value);
	}

	#region Methods

	/// <summary>
	/// Clears the whole default preferences container, so every property here goes back to false or
	/// empty.
	/// </summary>
	public static void ClearEverything()
	{
		Preferences.Clear();
	}

	#endregion
}
