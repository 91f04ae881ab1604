// Stand-in for the Android support library's FileProvider (Xamarin.Android.Support.Compat, not served here): a content:// URI through which another app may read one of the app's files.
using Android.Content;

namespace Android.Support.V4.Content;

public class FileProvider : ContentProvider
{
    /// <summary>content://AUTHORITY/files/PATH, the file's path kept whole so that the phone line names the file.</summary>
    public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
        Android.Net.Uri.Parse("content://" + authority + "/files" + new System.Uri(file.AbsolutePath).AbsolutePath);

    public override Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values) => null;

    public override Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;

    public override int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs) => 0;

    public override int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs) => 0;
}
