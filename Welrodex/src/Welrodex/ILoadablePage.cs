/*
 * Contract for pages that can show a loading state, with or without progress, update its progress
 * and message, and carry a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace WELRODEX
{
    public interface ILoadablePage
    {
        CancellationToken CancellationToken { get; set; }

        Task SetIsLoadingAsync(bool value, bool animate = true);
        Task SetIsLoadingWithProgressAsync(bool value, bool animate = true);
        void UpdateLoadingProgress(double progress);
        void UpdateLoadingMessage(string message);

    }


}
