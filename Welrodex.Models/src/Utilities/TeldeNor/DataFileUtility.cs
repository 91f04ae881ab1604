/*
 * Streams a text data file line by line, builds an object of type T from each line through a
 * constructor taking one string, and hands each object to a callback. The public overload wraps a
 * synchronous callback into the private asynchronous reader. The first line is kept as a header
 * and skipped wherever it recurs, and per-line failures are printed so reading continues.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Welrodex.Models.Utilities.TeldeNor
{
    public static class DataFileUtility
    {
        #region Public Methods

        public static async Task ReadAndProcessDataItems<T>(
            string dataFilePath, Action<T> onItemRead) where T : new()
        {
            await ReadAndProcessDataItems<T>(dataFilePath, async item =>
            {
                onItemRead(item);
                await Task.Run(() => { });
            });
        }

        #endregion

        #region Private Methods

        private static async Task ReadAndProcessDataItems<T>(
            string dataFilePath, Func<T, Task> onItemRead) where T : new()
        {
            // A null or empty path returns quietly; a path that cannot be opened throws from
            // FileStream, outside the per-line try, and ends the whole read.
            if (string.IsNullOrEmpty(dataFilePath))
            {
                return;
            }

            await using var stream = new FileStream(dataFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var reader = new StreamReader(stream);
            var headerLine = await reader.ReadLineAsync();

            while (!reader.EndOfStream)
            {
                var dataLine = (await reader.ReadLineAsync())?.Trim();

                try
                {
                    // Data lines are trimmed but the header is not, and blank lines are not
                    // skipped, so an empty string reaches the constructor.
                    if (dataLine == null || dataLine == headerLine)
                    {
                        continue;
                    }

                    // T needs a public constructor taking one string; without one, every line
                    // raises an exception that the catch below prints.
                    if ((Activator.CreateInstance(typeof(T), dataLine)) is T item)
                    {
                        if (onItemRead != null)
                        {
                            await onItemRead(item);
                        }
                    }

                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message ?? "");
                }
            }
        }

        #endregion
    }
}
