/*
 * Signals a failed install and carries only a caller-supplied message.
 */
using System;

namespace WELRODEX.Data.Models
{
	public class InstallException : Exception
	{
		public InstallException(string message) : base(message) { }
	}
}
