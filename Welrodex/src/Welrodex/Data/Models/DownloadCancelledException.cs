/*
 * Signals that the user cancelled a download. Constructors without a message use the default
 * cancellation text, and FileTitle, set separately, names the file concerned.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class DownloadCancelledException : Exception
	{
		public DownloadCancelledException() : base("User cancelled the download operation") { }

		public DownloadCancelledException(string Message) : base(Message) { }
		public DownloadCancelledException(string Message, Exception InnerException) : base(Message, InnerException) { }

		public DownloadCancelledException(Exception InnerException) : base("User cancelled the download operation", InnerException) { }

		public string FileTitle { get; set; }
	}
}
