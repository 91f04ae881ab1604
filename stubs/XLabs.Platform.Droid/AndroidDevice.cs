// Stand-in for XLabs' Android device (not served here): the console phone's display (1080 x 1920 pixels at 420 dpi), its id (kept in the phone's storage) and its dialer (another app: Application.HandOff).
using System;
using System.IO;
using Android.Content;
using XLabs.Platform.Services;

namespace XLabs.Platform.Device
{
    public class AndroidDevice : IDevice
    {
        static readonly Lazy<AndroidDevice> current = new Lazy<AndroidDevice>(() => new AndroidDevice());

        AndroidDevice()
        {
        }

        public static IDevice CurrentDevice => current.Value;

        /// <summary>The phone's Android id: made once and kept in the phone's storage.</summary>
        public string Id
        {
            get
            {
                var path = Path.Combine(Android.OS.Environment.DataDirectory.Path, "android_id");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(path);
            }
        }

        public IDisplay Display { get; } = new PhoneDisplay();

        public IPhoneService PhoneService { get; } = new Dialer();

        sealed class PhoneDisplay : IDisplay
        {
            public int Height => 1920;

            public int Width => 1080;

            public double Scale => 2.625;
        }

        sealed class Dialer : IPhoneService
        {
            public void DialNumber(string number) =>
                Android.App.Application.Context.StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number)));
        }
    }
}
