// Stand-in for Google Play services' ProviderInstaller (not served here): the console phone's TLS provider is .NET's and current, so there is nothing to install.
using Android.Content;

namespace Android.Gms.Security
{
    public static class ProviderInstaller
    {
        public interface IProviderInstallListener
        {
            void OnProviderInstalled();

            void OnProviderInstallFailed(int errorCode, Intent recoveryIntent);
        }

        public static void InstallIfNeeded(Context context)
        {
        }

        public static void InstallIfNeededAsync(Context context, IProviderInstallListener listener) =>
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(listener.OnProviderInstalled);
    }
}
