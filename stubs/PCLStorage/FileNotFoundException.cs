// Stand-in for PCLStorage (not served here): the exception thrown for a file that is not there.
namespace PCLStorage.Exceptions
{
    public class FileNotFoundException : System.IO.FileNotFoundException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
