// Phone stand-in: the platform parts of Microsoft.Maui.Essentials, which throw on plain net10.0.
// Preferences and files live under a data folder; what a phone hands to another app (browser,
// e-mail, dialer, SMS, share sheet, file viewer) is written to the console as text.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Json;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Welrodex.Phone;

public static class Device
{
	static bool _patched;

	/// <summary>Everything the app asked another app to do, in order (also written to the console).</summary>
	public static ConcurrentQueue<string> Requests { get; } = new();

	public static Action<string> Output { get; set; } = Console.WriteLine;

	internal static void Request(string text)
	{
		Requests.Enqueue(text);
		Output($"[phone] {text}");
	}

	/// <summary>Points Essentials at the stand-ins, with preferences and files under dataFolder.</summary>
	public static void Install(string dataFolder, string packageFolder)
	{
		Directory.CreateDirectory(dataFolder);
		Set(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataFolder, "preferences.json")));
		Set(typeof(FileSystem), "SetCurrent", new FolderFileSystem(dataFolder, packageFolder));
		Set(typeof(SecureStorage), "SetDefault", new FileSecureStorage(new FilePreferences(Path.Combine(dataFolder, "secure.json"))));
		Set(typeof(Launcher), "SetDefault", new Handoff());
		Set(typeof(Browser), "SetDefault", new Handoff());
		Set(typeof(Email), "SetDefault", new Handoff());
		Set(typeof(PhoneDialer), "SetDefault", new Handoff());
		Set(typeof(Sms), "SetDefault", new Handoff());
		Set(typeof(Share), "SetDefault", new Handoff());
		Set(typeof(Clipboard), "SetDefault", new Handoff());
		Set(typeof(MediaPicker), "SetDefault", new Handoff());
		Set(typeof(AppInfo), "SetCurrent", new PhoneInfo());
		Set(typeof(DeviceInfo), "SetCurrent", new PhoneInfo());
		Set(typeof(DeviceDisplay), "SetCurrent", _display = new PhoneInfo());
		Set(typeof(Connectivity), "SetCurrent", new PhoneInfo());
		if (!_patched)
		{
			// MainThread has no seam: the calling thread counts as the main thread.
			var harmony = new Harmony("welrodex.phone");
			harmony.Patch(AccessTools.PropertyGetter(typeof(MainThread), "PlatformIsMainThread"),
				prefix: new HarmonyMethod(typeof(Device), nameof(IsMainThread)));
			// The phone's user grants what the app asks for.
			foreach (var method in new[] { "CheckStatusAsync", "RequestAsync" })
				harmony.Patch(AccessTools.Method(typeof(Permissions.BasePlatformPermission), method),
					prefix: new HarmonyMethod(typeof(Device), nameof(Granted)));
			// No platform view holds a MauiContext here: animations run on the stand-in's own ticker.
			harmony.Patch(AccessTools.Method("Microsoft.Maui.Controls.ViewExtensions:GetAnimationManager"),
				prefix: new HarmonyMethod(typeof(Device), nameof(Animations)));
			// A picked or shared file (FileResult) is read from its path, as on a phone.
			harmony.Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"),
				prefix: new HarmonyMethod(typeof(Device), nameof(OpenRead)));
			// The stand-in's web views have no JS engine: a script the app runs is written out and returns no value.
			harmony.Patch(AccessTools.Method(typeof(Microsoft.Maui.Controls.WebView), nameof(Microsoft.Maui.Controls.WebView.EvaluateJavaScriptAsync)),
				prefix: new HarmonyMethod(typeof(Device), nameof(Script)));
			_patched = true;
		}
	}

	static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
	{
		__result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
		return false;
	}

	/// <summary>Every script the app ran in a web view, in order (also written to the console, shortened).</summary>
	public static ConcurrentQueue<string> Scripts { get; } = new();

	static bool Script(string script, ref Task<string?> __result)
	{
		Scripts.Enqueue(script);
		Output($"[js] {(script.Length > 300 ? script[..300] + "…" : script)}");
		__result = Task.FromResult<string?>(null);
		return false;
	}

	static bool IsMainThread(ref bool __result)
	{
		__result = true;
		return false;
	}

	static bool Granted(ref Task<PermissionStatus> __result)
	{
		__result = Task.FromResult(PermissionStatus.Granted);
		return false;
	}

	static readonly Microsoft.Maui.Animations.IAnimationManager AnimationManager = new Microsoft.Maui.Animations.AnimationManager(new Microsoft.Maui.Animations.Ticker());

	static bool Animations(ref Microsoft.Maui.Animations.IAnimationManager __result)
	{
		__result = AnimationManager;
		return false;
	}

	static void Set(Type type, string method, object value) =>
		type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, [value]);

	/// <summary>A file the next photo request returns (the stand-in's camera roll).</summary>
	public static string? NextPhoto { get; set; }

	static PhoneInfo? _display;
	static DisplayOrientation _orientation = DisplayOrientation.Portrait;

	/// <summary>How the phone is held; turning it tells the app, as the platform does (MainDisplayInfoChanged).</summary>
	public static DisplayOrientation Orientation
	{
		get => _orientation;
		// Raised on every assignment, even one that keeps the orientation, and only once Install
		// has set _display; the platform raises it when the display actually changes.
		set
		{
			_orientation = value;
			_display?.Turned();
		}
	}

	/// <summary>Whether the phone has a network connection.</summary>
	public static bool Online { get; set; } = true;

	sealed class FilePreferences(string path) : IPreferences
	{
		readonly Dictionary<string, string> _values = File.Exists(path)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? []
			: [];

		static string Key(string key, string? sharedName) => string.IsNullOrEmpty(sharedName) ? key : $"{sharedName}/{key}";

		void Save() => File.WriteAllText(path, JsonSerializer.Serialize(_values));

		public bool ContainsKey(string key, string? sharedName = null)
		{
			lock (_values) return _values.ContainsKey(Key(key, sharedName));
		}

		public void Remove(string key, string? sharedName = null)
		{
			lock (_values) { _values.Remove(Key(key, sharedName)); Save(); }
		}

		public void Clear(string? sharedName = null)
		{
			lock (_values)
			{
				// Shared stores are kept as keys prefixed with the shared name and a slash, so
				// clearing the default store removes only keys without a slash, where the platform
				// clears its default store whole.
				foreach (var key in _values.Keys.Where(k => string.IsNullOrEmpty(sharedName) ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
					_values.Remove(key);
				Save();
			}
		}

		/// <summary>
		/// Any value is stored through Convert.ToString with the invariant culture, DateTime as its
		/// ToBinary number; MAUI's Preferences accept only a fixed set of types and throw
		/// NotSupportedException for others.
		/// </summary>
		public void Set<T>(string key, T value, string? sharedName = null)
		{
			lock (_values)
			{
				if (value is null) _values.Remove(Key(key, sharedName));
				else _values[Key(key, sharedName)] = value is DateTime date ? date.ToBinary().ToString() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)!;
				Save();
			}
		}

		public T Get<T>(string key, T defaultValue, string? sharedName = null)
		{
			lock (_values)
			{
				if (!_values.TryGetValue(Key(key, sharedName), out var text)) return defaultValue;
				if (typeof(T) == typeof(DateTime)) return (T)(object)DateTime.FromBinary(long.Parse(text));
				return (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>Secure storage kept like the preferences (the stand-in has no keystore).</summary>
	sealed class FileSecureStorage(IPreferences values) : ISecureStorage
	{
		public Task<string?> GetAsync(string key) => Task.FromResult(values.Get<string?>(key, null));

		public Task SetAsync(string key, string value)
		{
			values.Set(key, value);
			return Task.CompletedTask;
		}

		public bool Remove(string key)
		{
			var had = values.ContainsKey(key);
			values.Remove(key);
			return had;
		}

		public void RemoveAll() => values.Clear();
	}

	sealed class FolderFileSystem(string dataFolder, string packageFolder) : IFileSystem
	{
		public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;

		public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "appdata")).FullName;

		public Task<Stream> OpenAppPackageFileAsync(string filename) =>
			Task.FromResult<Stream>(File.OpenRead(Path.Combine(packageFolder, filename)));

		public Task<bool> AppPackageFileExistsAsync(string filename) =>
			Task.FromResult(File.Exists(Path.Combine(packageFolder, filename)));
	}

	sealed class Handoff : ILauncher, IBrowser, IEmail, IPhoneDialer, ISms, IShare, IClipboard, IMediaPicker
	{
		/// <summary>
		/// Every URI counts as openable and e-mail, dialer and SMS as supported here; on a phone
		/// these depend on the apps installed.
		/// </summary>
		public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

		public Task<bool> OpenAsync(Uri uri)
		{
			Request($"open {uri}");
			return Task.FromResult(true);
		}

		public Task<bool> OpenAsync(OpenFileRequest request)
		{
			Request($"open file {request.File?.FullPath} ({request.Title})");
			return Task.FromResult(true);
		}

		public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

		public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
		{
			Request($"browser {uri}");
			return Task.FromResult(true);
		}

		public bool IsComposeSupported => true;

		public Task ComposeAsync(EmailMessage? message)
		{
			Request($"e-mail to {string.Join(", ", message?.To ?? [])}: {message?.Subject}\n{message?.Body}");
			return Task.CompletedTask;
		}

		public bool IsSupported => true;

		public void Open(string number) => Request($"dial {number}");

		public Task ComposeAsync(SmsMessage? message)
		{
			Request($"sms to {string.Join(", ", message?.Recipients ?? [])}: {message?.Body}");
			return Task.CompletedTask;
		}

		public Task RequestAsync(ShareTextRequest request)
		{
			Request($"share {request.Title}: {request.Text} {request.Uri}");
			return Task.CompletedTask;
		}

		public Task RequestAsync(ShareFileRequest request)
		{
			Request($"share file {request.File?.FullPath} ({request.Title})");
			return Task.CompletedTask;
		}

		public Task RequestAsync(ShareMultipleFilesRequest request)
		{
			Request($"share files {string.Join(", ", request.Files?.Select(f => f.FullPath) ?? [])}");
			return Task.CompletedTask;
		}

		/// <summary>
		/// The text lives in this instance only, and Install registers a new Handoff for the
		/// clipboard, so each Install empties it, unlike the platform clipboard.
		/// </summary>
		string? _clip;

		public bool HasText => _clip != null;

		public event EventHandler<EventArgs>? ClipboardContentChanged;

		public Task SetTextAsync(string? text)
		{
			_clip = text;
			ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
			return Task.CompletedTask;
		}

		public Task<string?> GetTextAsync() => Task.FromResult(_clip);

		public bool IsCaptureSupported => true;

		/// <summary>
		/// NextPhoto is not cleared, so every photo request returns the same file; with none set
		/// the result is null, as when the user cancels the platform picker.
		/// </summary>
		Task<FileResult?> Photo()
		{
			Request($"photo {NextPhoto}");
			return Task.FromResult(NextPhoto == null ? null : new FileResult(NextPhoto));
		}

		public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null) => Photo();

		public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => Photo();

		public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => Task.FromResult<FileResult?>(null);

		public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => Task.FromResult<FileResult?>(null);

		public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => Task.FromResult(new List<FileResult>());

		public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => Task.FromResult(new List<FileResult>());
	}

	sealed class PhoneInfo : IAppInfo, IDeviceInfo, IDeviceDisplay, IConnectivity
	{
		public string PackageName => Environment.GetEnvironmentVariable("WELRODEX_PACKAGE_NAME") ?? "com.gallaro.welrodex";
		public string Name => "Welrodex";
		public string VersionString => "1.0.0";
		public Version Version => new(1, 0, 0);
		public string BuildString => "1";
		public void ShowSettingsUI() => Request("settings");
		public AppTheme RequestedTheme => AppTheme.Light;
		public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
		public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

		public string Model => "Phone stand-in";
		public string Manufacturer => "Welrodex";
		string IDeviceInfo.Name => "phone";
		string IDeviceInfo.VersionString => "14";
		Version IDeviceInfo.Version => new(14, 0);
		public DevicePlatform Platform => DevicePlatform.Android;
		public DeviceIdiom Idiom => DeviceIdiom.Phone;
		public DeviceType DeviceType => DeviceType.Virtual;

		public bool KeepScreenOn { get; set; }
		public DisplayInfo MainDisplayInfo => Orientation == DisplayOrientation.Landscape
			? new(2340, 1080, 2.75, DisplayOrientation.Landscape, DisplayRotation.Rotation90, 60)
			: new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
		public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged;
		internal void Turned() => MainDisplayInfoChanged?.Invoke(this, new DisplayInfoChangedEventArgs(MainDisplayInfo));

		public NetworkAccess NetworkAccess => Online ? NetworkAccess.Internet : NetworkAccess.None;
		public IEnumerable<ConnectionProfile> ConnectionProfiles => Online ? [ConnectionProfile.WiFi] : [];
		/// <summary>
		/// Never raised, so a change of Online is seen only when the app reads NetworkAccess or
		/// ConnectionProfiles again, whereas the platform raises it when the connection changes.
		/// </summary>
		public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;
	}
}
