using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// An interface for a service that implements user interface toasts.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Displays a toast message on the device.
        /// </summary>
        /// <param name="message">The message to be displayed in the toast.</param>
        void DisplayToast(string message);

        /// <summary>
        /// Displays a toast message on the device.
        /// </summary>
        /// <param name="message">The message to be displayed in the toast.</param>
        /// <returns></returns>
        Task DisplayToastAsync(string message);
    }
}
