/*
 * Declares an asynchronous, cancellable install call that takes a single app configuration.
 */
using Welrodex.Models.GlobalDatabase;
using System.Threading;
using System.Threading.Tasks;

namespace Welrodex.Services.Generic
{
    public interface IInstallerService
    {
        Task InstallAsync(AppConfiguration appConfiguration, CancellationToken cancellationToken);
    }
}
