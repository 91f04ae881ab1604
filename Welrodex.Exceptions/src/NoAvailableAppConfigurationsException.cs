/*
 * Subclass of EmcmsServiceException whose only constructor is private and sends a fixed message up
 * through the base's protected single-string constructor.
 */
namespace Welrodex.Exceptions;

public class NoAvailableAppConfigurationsException : EmcmsServiceException
{
    private const string DefaultMessage = "No available app configurations were found.";

    private NoAvailableAppConfigurationsException() : base(DefaultMessage)
    {
    }
}
