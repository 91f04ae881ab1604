/*
 * Loads the app's bundled data files into cache by running each injected data service's
 * ProcessDataFile in turn. Before that, it makes sure the background service holds the build and
 * cancel completion sources. It then clears the data-ready setting if the background service has
 * queued build tasks. Finally it starts the background action: through the native background hook
 * on iOS builds, or on the main thread elsewhere.
 */
using System;
using System.Threading.Tasks;
using Welrodex.Constants;
using Welrodex.NativeOperations;
using Welrodex.TeldeNor.Services;
using Welrodex.TeldeNor.Settings;
using Microsoft.Maui.ApplicationModel;
using static Welrodex.Constants.BuildConditions;

namespace Welrodex.TeldeNor.Services
{
    /// <summary>
    /// Holds one reference per data-file service and sequences their processing inside
    /// BuildShellCache.
    /// </summary>
    public class DataFileService : IDataFileService
    {
        /// <summary>
        /// Each field is set once by the constructor and only read by BuildShellCache.
        /// </summary>
        private ICareerAreaService _careerAreaService;
        private ICareerService _careerService;
        private ICivEquivService _civEquivService;
        private ICredentialService _credentialService;
        private IFedOccService _fedOccService;
        private IInDemandService _inDemandService;
        private IJobService _jobService;
        private IMocService _mocService;
        private IMscService _mscService;
        private INativeOperations _nativeOperations;
        private IBackgroundService _backgroundService;
        private ITeldeNorDocumentService _teldeNorDocumentService;
        private IRelatedSiteService _relatedSiteService;
        private IUsmapService _usmapService;

        public DataFileService(
            ICareerAreaService careerAreaService,
            ICareerService careerService,
            ICivEquivService civEquivService,
            ICredentialService credentialService,
            IFedOccService fedOccService,
            IInDemandService inDemandService,
            IJobService jobService,
            IMocService mocService,
            IMscService mscService,
            INativeOperations nativeOperations,
            IBackgroundService backgroundService,
            ITeldeNorDocumentService teldeNorDocumentService,
            IRelatedSiteService relatedSiteService,
            IUsmapService usmapService)
        {
            _careerAreaService = careerAreaService;
            _careerService = careerService;
            _civEquivService = civEquivService;
            _credentialService = credentialService;
            _fedOccService = fedOccService;
            _inDemandService = inDemandService;
            _jobService = jobService;
            _mocService = mocService;
            _mscService = mscService;
            _nativeOperations = nativeOperations;
            _backgroundService = backgroundService;
            _teldeNorDocumentService = teldeNorDocumentService;
            _relatedSiteService = relatedSiteService;
            _usmapService = usmapService;
        }

        /// <summary>
        /// These extra files aren't used in the 3.0 release if for some reason the process needs to be brought
        /// back this property can be set to true to bring back the extra checks.
        /// </summary>
        private static bool ProcessExtraFiles
        {
            get
            {
                // Because this is a constant false, the career and job files in BuildShellCache
                // are never processed.
                return false;
            }
        }

        /// <summary>
        /// Process the files that were loaded into the application sandbox from the resource bundle into cache.
        /// </summary>
        public async Task BuildShellCache()
        {
            // A source is created only when missing, so repeated calls reuse the existing sources
            // and anything already awaiting them keeps working.
            if (_backgroundService.BuildPromise == null)
            {
                _backgroundService.BuildPromise = new TaskCompletionSource<bool>();
            }
            if (_backgroundService.BuildCancelPromise == null)
            {
                _backgroundService.BuildCancelPromise = new TaskCompletionSource<bool>();
            }

            // Each file is awaited before the next starts, so they load one at a time in this
            // order, and an exception from any of them stops the remaining files and the
            // background start below.
            await _careerAreaService.ProcessDataFile();
            await _civEquivService.ProcessDataFile();
            await _credentialService.ProcessDataFile();
            await _fedOccService.ProcessDataFile();
            await _inDemandService.ProcessDataFile();
            await _mocService.ProcessDataFile();
            await _mscService.ProcessDataFile();
            await _teldeNorDocumentService.ProcessDataFile();
            await _relatedSiteService.ProcessDataFile();
            await _usmapService.ProcessDataFile();
            
            if (ProcessExtraFiles) {
                await _careerService.ProcessDataFile();
                await _jobService.ProcessDataFile();
            }
            
            // DataReady is only ever cleared here, never set to true, so with no queued tasks it
            // keeps whatever value it already had.
            if (_backgroundService.BuildTasks.Count > 0)
            {
                TeldeNorSettings.DataReady = false;
            }

            // IosBuild comes from the static import of BuildConditions and chooses how the
            // background action is launched.
            if (IosBuild)
            {
                _nativeOperations.DoActionInBackground(_backgroundService.BackgroundAction);
            }
            else
            {
                // The task from InvokeOnMainThreadAsync isn't awaited, so BuildShellCache can
                // return before BackgroundAction has finished.
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await _backgroundService.BackgroundAction();
                });
            }
        }
    }
}
