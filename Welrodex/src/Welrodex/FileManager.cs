/*
 * Downloads remote documents into the app's local storage, saves them and reads them back as
 * streams, and confines every save to a path inside that storage. A document's name is URL-decoded
 * and checked by IsWithinLocalStorage first, the bytes are then fetched into memory by
 * DownloadFileAsync, and only then are they written by SaveFileAsync, which decodes and checks the
 * name again.
 */
using WELRODEX.WebViews.RazorViews.Models;
using Newtonsoft.Json;
using PCLStorage;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace WELRODEX
{
	public static class FileManager
	{
		public static async Task<System.IO.Stream> GetFileStreamAsync(string filePath)
		{
			// A missing file yields a null file, so streamTask stays null and the method returns
			// null instead of throwing.
			var file = await FileSystem.Current.GetFileFromPathAsync(filePath);
			var streamTask = file?.OpenAsync(PCLStorage.FileAccess.Read);
			if (streamTask == null)
			{
				return null;
			}
			var stream = await streamTask;
			return stream;
		}

		public static string GetFilePathFromRoot(string fileName)
		{
			// Replace strips every "/files" in the path, so "/data/app/files" becomes "/data/app"
			// before fileName is appended.
			var filePath = Path.Combine(FileSystem.Current.LocalStorage.Path.Replace("/files", ""), fileName);
			return filePath;
		}

		public static async Task<bool> ExistsAsync(string fileName)
		{
			// Only a file counts; a folder with that name gives false.
			var exists = await FileSystem.Current.LocalStorage.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists;
			return exists;
		}

		/// <summary>
		/// Downloads a document and saves it to local storage
		/// </summary>
		/// <param name="pdf"></param>
		/// <returns></returns>
		public static async Task<bool> DownloadDocumentsAsync(PDFViewModel pdf)
		{
			// Checking before downloading means a rejected name costs no network request.
			if (!IsWithinLocalStorage(WebUtility.UrlDecode(pdf.FileName)))
			{
				return false;
			}

            var savedFileStream = await DownloadFileAsync(pdf.Uri);

			if (savedFileStream == null)
			{
				return false;
			}

			await SaveFileAsync(pdf.FileName, savedFileStream);
			return true;
		}

		public static async Task<MemoryStream> DownloadFileAsync(string url)
		{
            try
            {
                var stream = new MemoryStream();
                using (HttpClient httpClient = new HttpClient())
                {
                    // A remote file that doesn't exist, or any exception at all, ends in null, so
                    // callers need to handle only null.
                    if (!Utilities.Common.RemoteFileExists(url))
                    {
                        return null;
                    }

                    var downloadStream = await httpClient.GetStreamAsync(url);

                    if (downloadStream != null)
                        await downloadStream.CopyToAsync(stream);
                }

                // CopyToAsync leaves the position at the end, but SaveFileAsync uses WriteTo,
                // which writes the whole buffer whatever the position.
                return stream;
            }
            catch (Exception)
            {
                return null;
            }

        }

        public static async Task SaveFileAsync(string fileName, MemoryStream inputStream)
		{
			var decodedFileName = WebUtility.UrlDecode(fileName);
			if (!IsWithinLocalStorage(decodedFileName))
			{
				// Throws here rather than returning false, because the name is checked again on
				// every call and not only through DownloadDocumentsAsync.
				throw new UnauthorizedAccessException("The file name must refer to a location inside local storage.");
			}

			using (Stream outStream = await (await FileSystem.Current.LocalStorage.CreateFileAsync(decodedFileName, CreationCollisionOption.ReplaceExisting)).OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
			{
				inputStream.WriteTo(outStream);
			}
		}

		private static bool IsWithinLocalStorage(string fileName)
		{
			var root = Path.GetFullPath(FileSystem.Current.LocalStorage.Path);
			var fullPath = Path.GetFullPath(Path.Combine(root, fileName));
			// The added separator stops a sibling folder from matching: with root "/a/files",
			// "../files2/x" resolves to "/a/files2/x", which doesn't start with "/a/files/" and so
			// gives false.
			var rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
			return fullPath.StartsWith(rootWithSeparator, StringComparison.Ordinal);
		}
	}
}
