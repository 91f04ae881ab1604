/*
 * Pairs a count of bytes read with a total to derive the completed fraction and whether reading
 * has finished.
 */
namespace WELRODEX.Utilities
{
    /// <summary> 
    /// Defines the properties used when keeping track of disk I/O status.
    /// </summary>
    public class ReadWriteProgress
    {
        public ReadWriteProgress(long bytesRead, long totalBytes)
        {
            BytesRead = bytesRead;
            TotalBytes = totalBytes;
        }

        public long TotalBytes { get; private set; }
        public long BytesRead { get; private set; }

        /// <summary>
        /// Yields a fraction, not a percentage: 512 of 2048 bytes gives 0.25.
        /// </summary>
        public float PercentComplete { get { return (float)BytesRead / (float)TotalBytes; } }
        public bool IsFinished { get { return BytesRead == TotalBytes; } }
    }
}
