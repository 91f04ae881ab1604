// Stand-in for the APK expansion downloader's zip reader (not served here): the app's expansion files (main and patch .obb, zip archives) read with System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using ExpansionDownloader.Service;

namespace System.IO.Compression.Zip
{
    public class ZipFileEntry
    {
        public string FilenameInZip { get; set; }

        public string ZipFileName { get; set; }

        public long FileSize { get; set; }
    }

    public class ZipFile : IDisposable
    {
        readonly ZipArchive archive;

        public ZipFile(string filename)
        {
            archive = System.IO.Compression.ZipFile.OpenRead(filename);
        }

        /// <summary>The entry's contents, read in full.</summary>
        public Stream ReadFile(ZipFileEntry entry)
        {
            var zipEntry = archive.GetEntry(entry.FilenameInZip);
            if (zipEntry == null)
                return null;
            var copy = new MemoryStream();
            using (var stream = zipEntry.Open())
                stream.CopyTo(copy);
            copy.Position = 0;
            return copy;
        }

        public void Close() => archive.Dispose();

        public void Dispose() => archive.Dispose();
    }

    /// <summary>The entries of the main and patch expansion files; a patch entry replaces the main one of the same name.</summary>
    public class ExpansionZipFile
    {
        readonly Dictionary<string, ZipFileEntry> entries = new Dictionary<string, ZipFileEntry>();

        internal void AddZipFile(string path)
        {
            using (var archive = System.IO.Compression.ZipFile.OpenRead(path))
                foreach (var entry in archive.Entries.Where(e => !e.FullName.EndsWith("/")))
                    entries[entry.FullName] = new ZipFileEntry { FilenameInZip = entry.FullName, ZipFileName = path, FileSize = entry.Length };
        }

        public List<ZipFileEntry> GetAllEntries() => entries.Values.ToList();

        public ZipFileEntry GetEntry(string path) => entries.TryGetValue(path.Replace('\\', '/'), out var entry) ? entry : null;
    }

    public static class ApkExpansionSupport
    {
        /// <summary>The expansion files of these versions in the save folder; null when there is none.</summary>
        public static ExpansionZipFile GetApkExpansionZipFile(Context context, int mainVersion, int patchVersion)
        {
            ExpansionZipFile zipFile = null;
            foreach (var (main, version) in new[] { (true, mainVersion), (false, patchVersion) })
            {
                var path = Helpers.GenerateSaveFileName(context, Helpers.GetExpansionApkFileName(context, main, version));
                if (version <= 0 || !File.Exists(path))
                    continue;
                zipFile ??= new ExpansionZipFile();
                zipFile.AddZipFile(path);
            }
            return zipFile;
        }
    }
}
