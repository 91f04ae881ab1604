/*
 * Signals that a downloaded file failed validation. The parameterless and inner-exception
 * constructors supply a default message, and the thrower sets FileTitle and Path separately.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class EMCMSObjectValidationException : Exception
	{
		public EMCMSObjectValidationException() : base("An error occured during the validation of the downloaded file") { }

		public EMCMSObjectValidationException(string Message) : base(Message) { }
		public EMCMSObjectValidationException(string Message, Exception InnerException) : base(Message, InnerException) { }

		public EMCMSObjectValidationException(Exception InnerException) : base("An error occured during the validation of the downloaded file", InnerException) { }

		public string FileTitle { get; set; }
		public string Path { get; set; }
	}
}
