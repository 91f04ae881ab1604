/*
 * Signals that the user cancelled an install. Constructors without a message use the default
 * cancellation text, and FileTitle, set separately, names the file concerned.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class InstallCancelledException : Exception
	{
		public InstallCancelledException() : base("User cancelled the install operation") { }

		public InstallCancelledException(string Message) : base(Message) { }
		public InstallCancelledException(string Message, Exception InnerException) : base(Message, InnerException) { }

		public InstallCancelledException(Exception InnerException) : base("User cancelled the install operation", InnerException) { }

		public string FileTitle { get; set; }
	}
}
