// Stand-in for PCLStorage (not served here): the option and result enums the callers pass and test.
namespace PCLStorage
{
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }

    public enum NameCollisionOption { ReplaceExisting }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    // Named like the real library's, so it clashes with System.IO.FileAccess in callers that import both.
    public enum FileAccess { Read, ReadAndWrite }
}
