// Stand-in for Plugin.Permissions (not served here): the permissions the app asks for and their status.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Calendar, Camera, Location, Photos, Storage }

    public enum PermissionStatus { Denied, Granted }
}
