/*
 * Declares a blocking and an awaitable way to wait on a database path, each taking an optional
 * cancellation token that defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrodex.Services.Generic
{
    public interface IDatabaseSupportService
    {
        void WaitForUnlock(string databasePath, CancellationToken cancellationToken = default);
        Task WaitForUnlockAsync(string databasePath, CancellationToken cancellationToken = default);
    }
}
