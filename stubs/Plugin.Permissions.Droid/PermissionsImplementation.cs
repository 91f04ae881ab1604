// Stand-in for Plugin.Permissions' Android part (not served here): the phone grants permissions at once (CrossPermissions), so no request of the plugin waits for the activity's answer; the last answer is kept.
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The permissions of the last answer the activity handed over, and whether each was granted.</summary>
        public IReadOnlyDictionary<string, bool> LastResults { get; private set; } = new Dictionary<string, bool>();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            LastResults = permissions.Zip(grantResults, (permission, result) => (permission, result == Permission.Granted)).ToDictionary(p => p.permission, p => p.Item2);
        }
    }
}
