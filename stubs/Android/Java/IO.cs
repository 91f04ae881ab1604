// Stand-in for Java.IO.File (Mono.Android, no Android workload here): a path on the real file system.
namespace Java.IO;

public class File : Java.Lang.Object
{
    public File(string pathname)
    {
        Path = pathname;
    }

    public File(File parent, string child)
        : this(System.IO.Path.Combine(parent.Path, child))
    {
    }

    public string Path { get; }

    /// <summary>
    /// System.IO.Path.GetFullPath removes "." and ".." segments, which Java's getAbsolutePath
    /// keeps.
    /// </summary>
    public string AbsolutePath => System.IO.Path.GetFullPath(Path);

    public string Parent => System.IO.Path.GetDirectoryName(Path);

    public bool IsDirectory => Directory.Exists(Path);

    public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

    public bool Mkdirs() => !Exists() && Directory.CreateDirectory(Path).Exists;

    /// <summary>The names in this folder, or null when it is no folder.</summary>
    public string[] List() => IsDirectory ? Directory.EnumerateFileSystemEntries(Path).Select(System.IO.Path.GetFileName).ToArray() : null;

    public File[] ListFiles() => IsDirectory ? Directory.EnumerateFileSystemEntries(Path).Select(p => new File(p)).ToArray() : null;

    public bool Delete()
    {
        if (System.IO.File.Exists(Path))
            System.IO.File.Delete(Path);
        else if (Directory.Exists(Path) && !Directory.EnumerateFileSystemEntries(Path).Any())
            Directory.Delete(Path);
        else
            return false;
        return true;
    }

    public override string ToString() => Path;
}

public class FileNotFoundException : System.IO.IOException
{
    public FileNotFoundException(string message)
        : base(message)
    {
    }
}
