// Stand-in for Xam.Plugin.Media (not served here): no camera here, so each photo is a file the host queues in PhotoFiles; none queued means cancelled (null).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> current = new Lazy<IMedia>(() => new MediaImplementation());

        public static IMedia Current => current.Value;
    }

    public class MediaImplementation : IMedia
    {
        /// <summary>Paths of the image files the "camera" or "album" hands out next, one per photo.</summary>
        public static readonly ConcurrentQueue<string> PhotoFiles = new ConcurrentQueue<string>();

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        /// <summary>Copies the next queued file into the app's Pictures folder under options.Name.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            string source;
            if (!PhotoFiles.TryDequeue(out source))
                return Task.FromResult<MediaFile>(null);
            var name = string.IsNullOrEmpty(options?.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
            if (!Path.HasExtension(name))
                name += Path.GetExtension(source);
            var folder = Path.Combine(DataDirectory, "Pictures");
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, name);
            File.Copy(source, target, true);
            return Task.FromResult(new MediaFile(target));
        }

        /// <summary>The next queued file, as picked from the album.</summary>
        public Task<MediaFile> PickPhotoAsync()
        {
            string source;
            return Task.FromResult(PhotoFiles.TryDequeue(out source) ? new MediaFile(source) : null);
        }

        static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("WELRODEX_DATA");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WELRODEX") : dir;
            }
        }
    }
}
