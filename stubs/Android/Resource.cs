// Stand-in for Android.Resource and Android.Manifest (Mono.Android, no Android workload here): the platform's resource ids and permission names.
namespace Android;

/// <summary>
/// Text names OK and Cancel and returns any other id as its number, where Android's resources throw
/// for an unknown id.
/// </summary>
public static class Resource
{
    public static class String
    {
        public const int Cancel = 0x01040000;
        public const int Ok = 0x0104000a;

        internal static string Text(int id) => id switch
        {
            Ok => "OK",
            Cancel => "Cancel",
            _ => id.ToString()
        };
    }

    public static class Attribute
    {
        public const int StateChecked = 0x010100a0;
    }
}

public static class Manifest
{
    public static class Permission
    {
        public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string Camera = "android.permission.CAMERA";
        public const string MediaContentControl = "android.permission.MEDIA_CONTENT_CONTROL";
        public const string ReadCalendar = "android.permission.READ_CALENDAR";
        public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        public const string WriteCalendar = "android.permission.WRITE_CALENDAR";
        public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
    }
}
