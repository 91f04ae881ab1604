/*
 * Carries an attachment's file path and MIME type, set once in the constructor and read-only
 * afterwards.
 */
namespace WELRODEX.Utilities
{
    public class EmailAttachment
    {
        public string FilePath { get; private set; }
        public string MimeType { get; private set; }

        public EmailAttachment(string filePath, string mimeType)
        {
            FilePath = filePath;
            MimeType = mimeType;
        }
    }
}
