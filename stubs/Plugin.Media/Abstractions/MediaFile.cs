// Stand-in for Xam.Plugin.Media (not served here): a photo taken or picked, as a file path and its stream.
using System;
using System.IO;

namespace Plugin.Media.Abstractions
{
    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() => new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read);

        public void Dispose() { }
    }
}
