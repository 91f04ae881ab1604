// Stand-in for Xamarin.Forms' Android platform (not served here): Forms.Init gives Xamarin.Forms the console platform services and registers the renderers and dependencies the app's assemblies export.
using System.Linq;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new ConsolePlatformServices();
            DependencyService.Register<ISystemResourcesProvider, ConsoleResourcesProvider>();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneDeviceInfo();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute), typeof(ExportFontAttribute) });
            IsInitialized = true;
        }

        /// <summary>A phone of 1080 x 1920 pixels at 420 dpi (411 x 731 device-independent units), held upright.</summary>
        sealed class PhoneDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

            public override double ScalingFactor => 2.625;
        }
    }
}
