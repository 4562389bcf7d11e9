using System;
using System.Threading.Tasks;
using Akavache;
using System.Reactive.Linq;
using Phoenix.Core;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// This is the full implementation of the cache service using the the Akavache cache library
    /// this cache library is a pan-platform cache library which is capable of storing data in a
    /// local and non-local cache
    /// </summary>
    public class AkavacheCacheService : ICacheService
    {
        /// <summary>
        /// Initialise and resume share one throttle, so a resume within 5000 ms of a cleanup skips
        /// the next cleanup.
        /// </summary>
        const int CLEANUP_THROTTLE_MS = 5000;

        PhxThrottle _cleanupThrottle;

        ///Constuctor
        public AkavacheCacheService ()
        {
            _cleanupThrottle = new PhxThrottle (CLEANUP_THROTTLE_MS);
        }

        /// <summary>
        /// Pause any operations with the cacheservice
        /// we are cleaning up the cache when the app is initialising or resuming so we dont
        /// need to do anything when the app is pausing
        /// </summary>
        /// <returns>The application pause async.</returns>
        public async Task OnApplicationPauseAsync ()
        {
            return;
        }

        /// <summary>
        /// this removes all cached objects that have become invalid since the app was last started.
        /// this has been moved to run after initialisation to improve cold start performance, as it isnt explicitly
        /// required that old cache data is removed prior to it being worked with, meaning a stale item shouldnt be
        /// served up from the cache service.
        /// </summary>
        /// <returns>The application resume async.</returns>
        public async Task OnApplicationResumeAsync ()
        {
            // The flush and vacuum are queued on the main thread and not awaited. This method
            // returns before the cleanup runs.
            if (!_cleanupThrottle.Throttled ())
            {
                var mainThreadDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher> ();
                mainThreadDispatcher.RequestMainThreadAction (() => {
                    BlobCache.LocalMachine.Flush ();
                    BlobCache.LocalMachine.Vacuum ();
                });
            }

        }

        /// <summary>
        /// Init the cache. we want the names of the cache to be specific to a build so we set the application Name here
        /// We also want to remove any invalid cached objects as they shouldnt be served when the app starts
        /// e.g. if a media resolve had stale credentials.
        /// </summary>
        /// <returns>The application initialise async.</returns>
        public async Task OnApplicationInitialiseAsync ()
        {
            //We need a unique cache per version, it is reasonable to assume that all code is going to want to use
            //separate caches for each build so it resides in the cacheservice impelementation.
            try
            {
                // Runs only while no application name is set, so repeated initialisation does not
                // rename the cache or vacuum it again.
                if (string.IsNullOrEmpty (BlobCache.ApplicationName))
                {
                    // The cache name follows the app name, so data is kept separate for each
                    // build.
                    BlobCache.ApplicationName = Mvx.Resolve<IApplicationProperties> ().AppName;

                    if (!_cleanupThrottle.Throttled ())
                    {
                        var mainThreadDispatcher = Mvx.Resolve<IMvxMainThreadDispatcher> ();
                        mainThreadDispatcher.RequestMainThreadAction (() => BlobCache.LocalMachine.Vacuum ());
                    }
                }
            }
            catch (Exception) { }

        }

        public async Task OnApplicationStartAsync ()
        {
            return;
        }

        public async Task OnApplicationStopAsync ()
        {
            return;
        }
    }
}
