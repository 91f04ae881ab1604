// Stand-in for Xam.Plugin.Media (not served here): where a new camera photo is kept and how large it is.
namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Full }

    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }
}
