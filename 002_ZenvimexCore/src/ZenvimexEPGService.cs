/*
 * Holds the whole guide as one list sorted by start time and answers every query by filtering that
 * list in memory, loading it first if no refresh has succeeded yet. A semaphore lets only one
 * refresh run at a time. A separate lock guards the list, the loaded flag and the map of
 * programmes last announced per channel code, so neither queries nor publishing ever see a
 * half-replaced guide. After each refresh, and whenever this service's alarm fires, PublishChanges
 * compares what airs now with what was last announced and sets the alarm for the next start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The programme guide of the headend: RefreshEPGAsync fetches the zipped guide database
    /// (getEPGDatabase.php, epg.json inside) for the setup bundle's channels and hours, and keeps
    /// it in memory. Queries wait for a first load. When the programme airing on a channel changes
    /// (after a refresh, or at the next programme boundary, woken by an alarm of the time service),
    /// an EPGChangeMessage carries what airs now on those channels.
    /// </summary>
    public partial class ZenvimexEPGService : IEPGService, IApplicationLifecycleCallbacks
    {
        const string EPG_FILE_NAME = "epg.json";
        /// <summary>
        /// Tags this service's alarms so OnAlarm can pick them out and they can be cleared without
        /// touching other alarms.
        /// </summary>
        const string ALARM_TAG = "ZenvimexEPGService.NextProgramme";

        readonly IArchiveService _archiveService;
        readonly ITimeService _timeService;
        readonly IMvxMessenger _messenger;
        /// <summary>
        /// Allows one refresh at a time; a caller that arrives during a refresh waits, then fetches
        /// again itself.
        /// </summary>
        readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);
        readonly object _gate = new object();
        /// <summary>
        /// Held for the service's lifetime, because the messenger keeps a subscription only while
        /// its token is referenced.
        /// </summary>
        readonly MvxSubscriptionToken _alarmToken;

        /// <summary>
        /// Sorted by StartTimeUTC on each refresh; PublishChanges relies on that order to find the
        /// next start with FirstOrDefault.
        /// </summary>
        List<EPGItem> _items = new List<EPGItem>();
        /// <summary>
        /// Maps a channel code (Tag) to the programme last announced as airing on it.
        /// </summary>
        Dictionary<string, EPGItem> _nowByChannelCode = new Dictionary<string, EPGItem>();

        public ZenvimexEPGService(IZenvimexAPIService api, IZenvimexAPIFactory headend,
            IArchiveService archiveService, ITimeService timeService, IMvxMessenger messengerService)
        {
            API = api;
            Headend = headend;
            _archiveService = archiveService;
            _timeService = timeService;
            _messenger = messengerService;
            // Alarms are handled on a thread-pool thread.
            _alarmToken = _messenger.SubscribeOnThreadPoolThread<AlarmMessage>(OnAlarm);
        }

        protected IZenvimexAPIService API { get; private set; }

        protected IZenvimexAPIFactory Headend { get; private set; }

        public bool EPGIsLoaded { get; private set; }

        /// <summary>
        /// The guide request for the live channels of the bundle, each code once, over the bundle's
        /// EPG hours.
        /// </summary>
        protected virtual IDataRequest CreateEPGRequest(IZenvimexSetupBundle setupBundle)
        {
            // Distinct sends a code shared by several live channels only once.
            var codes = setupBundle.ChannelManager.Channels.Where(x => x.IsLive).Select(x => x.Code).Distinct();
            return Headend.CreateEPGRequest(setupBundle.EPGHours, codes.ToArray());
        }

        public async Task RefreshEPGAsync()
        {
            await _refreshLock.WaitAsync();
            try
            {
                var setupBundle = (IZenvimexSetupBundle)await API.FetchSetupBundleAsync();
                if (setupBundle == null)
                {
                    // Returning inside try still releases the semaphore in finally but skips
                    // PublishChanges; the previous guide and EPGIsLoaded stay as they were.
                    return;
                }

                var items = await FetchItemsAsync(CreateEPGRequest(setupBundle));
                if (items == null)
                {
                    return;
                }

                lock (_gate)
                {
                    // The new list replaces the old one whole under the lock, so a query sees one
                    // guide or the other, never a mix.
                    _items = items.OrderBy(x => x.StartTimeUTC).ToList();
                    EPGIsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                // After the error is logged, the method still runs PublishChanges with the guide
                // it already had.
                MvxTrace.Error("EPG refresh failed: {0}", ex);
            }
            finally
            {
                _refreshLock.Release();
            }

            PublishChanges();
        }

        public void SafePublishEPG()
        {
            Task.Run(() =>
            {
                lock (_gate)
                {
                    // Emptying the map makes every channel with a programme airing now count as
                    // changed, with no previous item, so the publish announces them all.
                    _nowByChannelCode = new Dictionary<string, EPGItem>();
                }
                PublishChanges();
            }).ContinueWith(t => MvxTrace.Error("EPG publish failed: {0}", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        public virtual async Task<List<IEPGItem>> GetAssetsForChannelWithinRange(string channelId, DateTime start, DateTime end)
        {
            return await Query(x => x.ChannelId == channelId, Utc(start), Utc(end));
        }

        public virtual async Task<List<IEPGItem>> GetAssetsForChannelByCodeWithinRange(string code, DateTime start, DateTime end)
        {
            return await Query(x => x.Tag == code, Utc(start), Utc(end));
        }

        public virtual async Task<List<IEPGItem>> GetAssetsForChannelsAtTimeAsync(DateTime dateTime, params string[] channelIds)
        {
            // A null list gives an empty set, so the query returns nothing.
            var ids = new HashSet<string>(channelIds ?? new string[0]);
            return await Query(x => ids.Contains(x.ChannelAssetId), Utc(dateTime), null);
        }

        public virtual async Task<List<IEPGItem>> GetAssetsForChannelsWithCodesAtTimeAsync(DateTime dateTime, params string[] channelCodes)
        {
            var codes = new HashSet<string>(channelCodes ?? new string[0]);
            return await Query(x => codes.Contains(x.Tag), Utc(dateTime), null);
        }

        /// <summary>
        /// Programmes matching the filter that overlap start to end, or, with no end, the one
        /// airing at start on each channel. Loads the guide first when none is loaded yet.
        /// </summary>
        async Task<List<IEPGItem>> Query(Func<EPGItem, bool> filter, DateTime start, DateTime? end)
        {
            // A failed refresh leaves the flag false, so each query tries again; until one
            // succeeds, it filters the empty starting list.
            if (!EPGIsLoaded)
            {
                await RefreshEPGAsync();
            }

            lock (_gate)
            {
                // With an end, a programme counts if it overlaps the range, both bounds exclusive.
                // For a range of 10:00 to 11:00, a programme ending at 10:00 or starting at 11:00
                // is left out, while one running from 10:59 to 12:00 is kept. With no end, start
                // must fall within the programme, which includes its start but not its end.
                return _items.Where(filter)
                    .Where(x => end.HasValue
                        ? x.StartTimeUTC < end.Value && x.EndTimeUTC > start
                        : x.StartTimeUTC <= start && x.EndTimeUTC > start)
                    .Cast<IEPGItem>()
                    .ToList();
            }
        }

        async Task<List<EPGItem>> FetchItemsAsync(IDataRequest request)
        {
            using (var response = await request.GetAsync())
            {
                // A missing or unsuccessful response gives null, which makes RefreshEPGAsync keep
                // its current guide.
                if (response == null || !response.IsSuccessStatusCode)
                {
                    return null;
                }

                // The archive is extracted under epgExtract in the Resources special folder, and
                // epg.json is then read from there.
                var folder = Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.Resources).UrlCombine("epgExtract/");
                using (var zip = await response.Content.ReadAsStreamAsync())
                {
                    await _archiveService.ExtractAsync(zip, folder);
                }

                return JsonConvert.DeserializeObject<List<EPGItem>>(File.ReadAllText(Path.Combine(folder, EPG_FILE_NAME)));
            }
        }

        void OnAlarm(AlarmMessage message)
        {
            if (message.Tag == ALARM_TAG)
            {
                PublishChanges();
            }
        }

        /// <summary>
        /// Announces the channels whose airing programme differs from the one last announced, and
        /// sets the alarm for the next programme boundary.
        /// </summary>
        void PublishChanges()
        {
            var now = DateTime.UtcNow;
            var changes = new List<EPGChange>();
            DateTime? nextBoundary = null;
            lock (_gate)
            {
                var current = new Dictionary<string, EPGItem>();
                // Programmes without a Tag are left out. Because the list is sorted by start, when
                // two airing programmes share a code, the one that started later wins.
                foreach (var item in _items.Where(x => x.Tag != null && x.StartTimeUTC <= now && x.EndTimeUTC > now))
                {
                    current[item.Tag] = item;
                }

                foreach (var pair in current)
                {
                    EPGItem previous;
                    _nowByChannelCode.TryGetValue(pair.Key, out previous);
                    // A channel counts as changed when it had nothing announced or its EventId
                    // differs. A channel with nothing airing now drops out of the map without a
                    // message and is announced afresh when something starts.
                    if (previous == null || previous.EventId != pair.Value.EventId)
                    {
                        changes.Add(new EPGChange(pair.Key, pair.Value, previous));
                    }
                }
                _nowByChannelCode = current;

                // Because the list is sorted, this is the earliest start still to come; it is null
                // when nothing starts after now, and then no alarm is set.
                var upcoming = _items.Where(x => x.StartTimeUTC > now).Select(x => (DateTime?)x.StartTimeUTC).FirstOrDefault();
                nextBoundary = upcoming;
            }

            // This service's earlier alarms are cleared before the new one is set.
            _timeService.RemoveAlarmsWithTag(ALARM_TAG);
            if (nextBoundary.HasValue)
            {
                _timeService.SetAlarmAt(nextBoundary.Value, ALARM_TAG);
            }

            if (changes.Count > 0)
            {
                _messenger.Publish(new EPGChangeMessage(this, changes));
            }
        }

        static DateTime Utc(DateTime time)
        {
            // Local times are converted; Utc and Unspecified times pass through unchanged and are
            // treated as UTC.
            return time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time;
        }

        /// <summary>
        /// Refreshes the guide when the app comes back, since programmes moved on while it was away.
        /// </summary>
        protected Task ResumeAsync()
        {
            return RefreshEPGAsync();
        }

        public virtual Task OnApplicationResumeAsync()
        {
            return ResumeAsync();
        }

        /// <summary>
        /// Only resume does work; the other lifecycle hooks complete at once.
        /// </summary>
        public Task OnApplicationInitialiseAsync()
        {
            return Task.CompletedTask;
        }

        public Task OnApplicationStartAsync()
        {
            return Task.CompletedTask;
        }

        public Task OnApplicationPauseAsync()
        {
            return Task.CompletedTask;
        }

        public Task OnApplicationStopAsync()
        {
            return Task.CompletedTask;
        }
    }
}
