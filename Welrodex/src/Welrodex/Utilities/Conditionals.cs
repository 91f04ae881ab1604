// Platform-conditional file operations; the app head sets its instance into WelrodexShared.conditionals.
namespace WELRODEX
{
    public class Conditionals
    {
        /// <summary>
        /// Keeps a file out of the iCloud backup on iOS; other platforms back up nothing of the app, so there is nothing to mark.
        /// </summary>
        public virtual void SetSkipBackupAttrForIOS(string filePath)
        {
        }
    }
}
