/*
 * Keeps every download in one in-memory observable queue and runs each item through a fixed
 * sequence of states on a background task. A DownloadUpdateMessage is published after every state
 * change, which is how Subscribe and other listeners follow an item. Enqueueing adds an item and
 * starts it at once, Process and KickStart start every item still queued, and Purge and PurgeAll
 * remove items. The platform engine is looked up on every use, and the transport, playback and app
 * lifecycle calls are passed straight to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.Core.Interfaces;
using Zenvimex.Core.Services;

namespace Zenvimex.Core
{
    /// <summary>
    /// The device's downloads: a queue of download items, each taken through the platform's
    /// download engine (<see cref="IDownloadImplementation"/>): its download config and file
    /// (Downloading to Downloaded), then its activation with the headend (AcquiringLicense to
    /// ReadyToPlay). Every change of an item is published as a <see cref="DownloadUpdateMessage"/>.
    /// Also answers <see cref="IDownloadService"/>: the item kept for an asset.
    /// </summary>
    public class ZenvimexDownloadManager : IDownloadManager, IDownloadService
    {
        readonly IMvxMessenger _messenger;
        readonly IAppCopySetter _copySetter;

        public ZenvimexDownloadManager(IMvxMessenger messenger, IAppCopySetter copySetter)
        {
            _messenger = messenger;
            _copySetter = copySetter;
            Queue = new ObservableCollection<IDownloadItem>();
            // Both expiry headers are registered here so that NoTimeLeftText and ExpiredText can
            // read them from the copy setter later.
            _copySetter.RegisterCopy(ZenvimexAppCopy.DOWNLOAD_EXPIRE_HEADER_NO_TIME_LEFT);
            _copySetter.RegisterCopy(ZenvimexAppCopy.DOWNLOAD_EXPIRE_HEADER_EXPIRED);
        }

        IDownloadImplementation Implementation
        {
            // Resolved from the container on each access, not stored, so the engine registered at
            // the time of the call is the one used.
            get { return Mvx.Resolve<IDownloadImplementation>(); }
        }

        public ObservableCollection<IDownloadItem> Queue { get; set; }

        public bool AreAllDownloadsComplete
        {
            // All on an empty queue is true, so a queue with no downloads counts as complete.
            get { return Queue.All(x => x.DownloadState == DownloadState.ReadyToPlay); }
        }

        public TimeSpan DownloadGraceSafetyPeriod
        {
            get { return TimeSpan.FromMilliseconds(ZenvimexSetupBundle.DefaultDownloadGraceSafetyPeriod); }
        }

        public IFormattedText NoTimeLeftText
        {
            get { return _copySetter.GetCopy(ZenvimexAppCopy.DOWNLOAD_EXPIRE_HEADER_NO_TIME_LEFT); }
        }

        public IFormattedText ExpiredText
        {
            get { return _copySetter.GetCopy(ZenvimexAppCopy.DOWNLOAD_EXPIRE_HEADER_EXPIRED); }
        }

        public Task<IDownloadItem> GetDownloadItemAsync(AssetBase asset)
        {
            return Task.FromResult(Find(asset));
        }

        IDownloadItem Find(AssetBase asset)
        {
            // Items are matched to assets by Id; a null asset never matches and gives null.
            return asset == null ? null : Queue.FirstOrDefault(x => x.Id == asset.Id);
        }

        /// <summary>The item's updates from now on, as they are published.</summary>
        public IObservable<IDownloadItem> Subscribe(AssetBase asset)
        {
            // Each observer gets its own messenger subscription, and the returned token is its
            // disposable, so disposing the subscription unsubscribes. The strong reference keeps
            // the handler alive until then. Only messages published after subscribing arrive.
            return Observable.Create<IDownloadItem>(observer =>
                _messenger.Subscribe<DownloadUpdateMessage>(m =>
                {
                    if (m.Item?.Id == asset.Id)
                    {
                        observer.OnNext(m.Item);
                    }
                }, MvxReference.Strong));
        }

        /// <summary>
        /// Queues the asset (once) as a download item carrying the asset's fields and starts
        /// processing the queue.
        /// </summary>
        public IDownloadItem EnqueueDownload(AssetBase asset)
        {
            // An asset already in the queue is not added again; the existing item is returned in
            // whatever state it is in.
            var existing = Find(asset);
            if (existing != null)
            {
                return existing;
            }

            var item = new DownloadItem();
            // The asset is turned into its XML form and read back into the new item, which copies
            // the asset's fields into it.
            item.Convert((System.Xml.Linq.XElement)asset.ConvertBack(asset, null, null, null), typeof(AssetBase), null, null);
            // Zero-based: the position is the count before adding, so the first item gets 0 and
            // the third gets 2.
            item.DownloadQueuePosition = Queue.Count;
            item.DownloadState = DownloadState.Queued;
            Queue.Add(item);
            Publish(item);
            // Only the new item is started here, not the rest of the queue.
            Process(item);
            return item;
        }

        public void Process(IDownloadItem item = null)
        {
            // With no item given, ToList takes a snapshot of the items queued to download, so
            // changes to Queue while the loop runs cannot break it. Each item then runs on its own
            // background task, so downloads proceed side by side with no order between them.
            foreach (var queued in item == null ? Queue.Where(x => x.IsQueuedToDownload()).ToList() : new[] { item }.ToList())
            {
                PhxTask.RunOnBackground(() => DownloadAsync(queued));
            }
        }

        /// <summary>
        /// The file download must succeed before activation is tried, and the first false result
        /// leaves the item in Failed.
        /// </summary>
        async Task DownloadAsync(IDownloadItem item)
        {
            item.DownloadState = DownloadState.Downloading;
            Publish(item);
            if (!await Implementation.Start(item))
            {
                Fail(item);
                return;
            }

            item.DownloadState = DownloadState.AcquiringLicense;
            Publish(item);
            if (!await Implementation.ActivateDownload(item))
            {
                Fail(item);
                return;
            }

            // The activation time is stamped in UTC only after activation has succeeded.
            item.ActivatedAt = DateTime.UtcNow;
            item.DownloadState = DownloadState.ReadyToPlay;
            Publish(item);
        }

        void Fail(IDownloadItem item)
        {
            // Records Queued as the state to recover to, together with the UTC time of the
            // failure.
            item.FailureRecoveryState = DownloadState.Queued;
            item.FailedAt = DateTime.UtcNow;
            item.DownloadState = DownloadState.Failed;
            Publish(item);
        }

        void Publish(IDownloadItem item)
        {
            _messenger.Publish(new DownloadUpdateMessage(this, item));
        }

        public void Flush()
        {
            // Clears the queue without purging files, stopping the engine or publishing any
            // update.
            Queue.Clear();
        }

        public void Start()
        {
            Implementation.Start();
        }

        public void Resume()
        {
            Implementation.Resume();
        }

        public void Pause()
        {
            Implementation.Pause();
        }

        public void Stop()
        {
            Implementation.Stop();
        }

        /// <summary>Starts the queued items again.</summary>
        public Task KickStart()
        {
            Process();
            return Task.CompletedTask;
        }

        public void UpdateStateBasedOnConnection()
        {
            // No connection pauses the engine; any other connection type resumes it.
            if (Mvx.Resolve<IPlatformProperties>().ConnectionType == ConnectionType.None)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }

        /// <summary>Deletes the asset's file and drops it from the queue.</summary>
        public Task<bool> Purge(AssetBase asset)
        {
            var item = Find(asset);
            if (item == null)
            {
                return Task.FromResult(false);
            }

            // The item leaves the queue before its Purge state is published, so listeners that
            // read Queue on that message no longer find it. An asset not in the queue returns
            // false and publishes nothing.
            Implementation.Purge(item);
            Queue.Remove(item);
            item.DownloadState = DownloadState.Purge;
            Publish(item);
            return Task.FromResult(true);
        }

        public async Task<bool> PurgeAll()
        {
            // Walks a copy because each Purge removes from Queue, and enumerating the live
            // collection would then break.
            foreach (var item in Queue.ToList())
            {
                await Purge(item as AssetBase);
            }
            return true;
        }

        /// <summary>The queue lives in memory for the app's run, so there is nothing to restore.</summary>
        public Task RestoreQueue()
        {
            return Task.CompletedTask;
        }

        /// <summary>A page of the downloads as download tiles.</summary>
        public async Task<PageBundle> RequestManagedPageBundleAsync()
        {
            var bundle = new PageBundle();
            // The bundle is given a list copied from the queue as it is at this moment.
            await bundle.SetDownloadCollection(Queue.ToList());
            return bundle;
        }

        public void ReleaseManagedPageBundle(PageBundle bundle)
        {
            bundle?.Dispose();
        }

        public void PlayerReportedLicenseError(AssetBase asset)
        {
            var item = Find(asset);
            if (item != null)
            {
                // A license error reported by the player moves the item to Failed, as any failed
                // step does; assets not in the queue are ignored.
                Fail(item);
            }
        }

        /// <summary>
        /// Only a queued item that is a DownloadItem takes the content info; when none matches the
        /// asset id, nothing happens.
        /// </summary>
        public void ApplyDownloadItemContentInfo(DownloadItemContentInfo contentInfo)
        {
            (Queue.FirstOrDefault(x => x.Id == contentInfo?.AssetId) as DownloadItem)?.ApplyContentInfo(contentInfo);
        }

        public void AppResume()
        {
            Resume();
        }

        public void AppSleep()
        {
            Pause();
        }

        /// <summary>Downloads give way to playback.</summary>
        public void PlaybackStarted()
        {
            Pause();
        }

        public void PlaybackStopped()
        {
            Resume();
        }

        /// <summary>
        /// Initialise restores the queue, which does nothing, and start starts the queued items;
        /// resume, pause and stop go to the engine.
        /// </summary>
        public Task OnApplicationInitialiseAsync()
        {
            return RestoreQueue();
        }

        public Task OnApplicationStartAsync()
        {
            return KickStart();
        }

        public Task OnApplicationResumeAsync()
        {
            AppResume();
            return Task.CompletedTask;
        }

        public Task OnApplicationPauseAsync()
        {
            AppSleep();
            return Task.CompletedTask;
        }

        public Task OnApplicationStopAsync()
        {
            Stop();
            return Task.CompletedTask;
        }
    }
}
