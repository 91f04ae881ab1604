/*
 * Signals that a file's MD5 checksum differs from the expected one, and holds both signatures for
 * reporting.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class MD5ChecksumSignatureMismatch : Exception
	{
		public MD5ChecksumSignatureMismatch() : base("The local file checksum does not match the given test file checksum") { }

		public MD5ChecksumSignatureMismatch(string Message) : base(Message) { }
		public MD5ChecksumSignatureMismatch(string Message, Exception InnerException) : base(Message, InnerException) { }

		/// <summary>
		/// This overload's default message is the validation text, not the checksum text used by
		/// the parameterless constructor.
		/// </summary>
		public MD5ChecksumSignatureMismatch(Exception InnerException) : base("An error occured during the validation of the downloaded file", InnerException) { }

		public string LocalSignature { get; set; }
		public string TestSignature { get; set; }
	}
}
