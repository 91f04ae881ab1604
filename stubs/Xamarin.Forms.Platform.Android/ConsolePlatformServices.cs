// Stand-in for Xamarin.Forms' Android platform (not served here): Xamarin.Forms' platform services for the console phone: its main thread, real timers, a ticker that runs animations to their end, files under WELRODEX_DATA; an URI opened goes to another app (Application.HandOff).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class ConsolePlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => ConsoleMainThread.Current?.IsMainThread == false;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (ConsoleMainThread.Current is ConsoleMainThread main)
                main.Post(action);
            else
                action();
        }

        public Ticker CreateTicker() => new ConsoleTicker();

        /// <summary>The assemblies loaded beside Xamarin.Forms (the phone's process may share the runtime with other load contexts).</summary>
        public Assembly[] GetAssemblies() => AssemblyLoadContext.GetLoadContext(typeof(Device).Assembly).Assemblies.ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's sizes for the named font sizes.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 18;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new ConsoleIsolatedStorage();

        public void OpenUriAction(Uri uri) => global::Android.App.Application.HandOff("view " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (timer != null && !callback())
                {
                    timer.Dispose();
                    timer = null;
                }
            }), null, interval, interval);
        }

        public void QuitApplication() => global::Android.App.Application.HandOff("the app quits");

        /// <summary>No views are drawn: a view asks for the width it may have (a line of text at most) and one line's height.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var width = double.IsInfinity(widthConstraint) ? 320 : widthConstraint;
            var height = double.IsInfinity(heightConstraint) ? 40 : Math.Min(40, heightConstraint);
            return new SizeRequest(new Size(width, height));
        }

        /// <summary>Signals animations every 16 ms on the main thread, so they run to their end.</summary>
        class ConsoleTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals(16)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>The app's isolated storage (Application.Properties and the like): a folder under WELRODEX_DATA.</summary>
        class ConsoleIsolatedStorage : IIsolatedStorageFile
        {
            static string Full(string path)
            {
                var data = Environment.GetEnvironmentVariable("WELRODEX_DATA");
                var root = Path.Combine(string.IsNullOrEmpty(data) ? Path.GetTempPath() : data, "isolated");
                Directory.CreateDirectory(root);
                return Path.Combine(root, path);
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
