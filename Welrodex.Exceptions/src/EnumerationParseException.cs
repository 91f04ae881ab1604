/*
 * Exception whose message is passed straight to Exception, with no default substitution.
 */
using System;

namespace Welrodex.Exceptions;

public class EnumerationParseException(string message) : Exception(message);
