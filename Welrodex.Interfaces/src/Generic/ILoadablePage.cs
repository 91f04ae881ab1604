using System.Threading;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// Interface for pages that need loading state management
    /// </summary>
    public interface ILoadablePage
    {
        /// <summary>
        /// Sets the loading indicator
        /// </summary>
        Task SetIsLoadingAsync(bool value, bool animate = true);

        /// <summary>
        /// Cancellation token for handling page lifecycle
        /// </summary>
        CancellationToken CancellationToken { get; set; }
    }
}
