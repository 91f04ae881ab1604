/*
 * Reports the app's version name and version code, both read once from the package manager when
 * the object is constructed.
 */
using Xamarin.Forms;
using Android.App;
using Android.Content.PM;
using WELRODEX.Abstractions;

namespace WELRODEX.Droid {
	public class VersionAndBuild_Android : IAppVersionAndBuild	{
		PackageInfo _appInfo;

		public VersionAndBuild_Android() {
			var ctx = Android.App.Application.Context;
			// Flags 0 asks for the basic package info only.
			_appInfo = ctx.PackageManager.GetPackageInfo(ctx.PackageName, 0);
		}

		public string GetVersionNumber()
		{
			return _appInfo.VersionName;   // eg. 1.0.2
        }

        public string GetBuildNumber()
        {
			return _appInfo.VersionCode.ToString();   // eg. 17
        }
    }
}
