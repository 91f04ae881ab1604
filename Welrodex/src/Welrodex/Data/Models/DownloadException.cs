/*
 * Signals a failed download, optionally wrapping the exception that caused it.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class DownloadException : Exception
	{
		public DownloadException(string message) : base(message) { }
		public DownloadException(string Message, Exception InnerException) : base(Message, InnerException) { }
	}
}
