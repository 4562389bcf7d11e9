/*
 * Extends the EPG service with a timeout and a local fallback for TV. Each listing lookup races
 * the base fetch against a 10 second delay. If the fetch is late or returns nothing, listings come
 * from the tuner scan service for free-to-air channels with tuner EPG, or else from a placeholder
 * entry. The point-in-time lookups also fill in any channels the fetch left out. The fallback
 * helpers read the channel manager from the setup bundle. GetPreferredOrDefaultChannelFromChannels
 * uses the scanned channel and preferred LCN lists from application settings to choose among
 * channels that share an id or code.
 */
using System;
using Zenvimex.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Phoenix.Core;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;

namespace Zenvimex.Play.Core
{
    public class ZenvimexTVEPGService : ZenvimexEPGService
    {
        const int EPG_FETCH_TIMEOUT_MS = 10000;
        readonly ITVScanService _tvscanService;
        readonly IZenvimexApplicationSettings _appSettings;

        public ZenvimexTVEPGService (IZenvimexAPIService api, IZenvimexAPIFactory headend,
            IArchiveService archiveService, ITimeService timeService, IMvxMessenger messengerService,
            ITVScanService tvscanService, IApplicationSettings appSettings) 
            : base (api, headend, archiveService, timeService, messengerService)
        {
            _tvscanService = tvscanService;
            // This is null if the settings object is not an IZenvimexApplicationSettings.
            _appSettings = appSettings as IZenvimexApplicationSettings;
        }

        protected override IDataRequest CreateEPGRequest (IZenvimexSetupBundle setupBundle)
        {
            // Only live channels are requested, by code, with each code requested once.
            var channelIds = setupBundle.ChannelManager.Channels.Where (x => x.IsLive).Select (x => x.Code).Distinct ();
            return Headend.CreateEPGRequest (setupBundle.EPGHours,
                channelIds.ToArray ());
        }

        public override async Task OnApplicationResumeAsync ()
        {
            // Resume is skipped while the "guided_login" behaviour is on.
            if(!Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("guided_login")){
                await ResumeAsync ();
            }
        }

        public override async Task<List<IEPGItem>> GetAssetsForChannelWithinRange (string channelId, DateTime start, DateTime end)
        {
            var epgLoadTask = base.GetAssetsForChannelWithinRange (channelId, start, end);
            // A late fetch is not cancelled; its result is simply not used. A fetch that finishes
            // in time but returns nothing also falls back, here with no limit on items.
            if (await Task.WhenAny (new Task [] { epgLoadTask, Task.Delay (EPG_FETCH_TIMEOUT_MS)}) == epgLoadTask && epgLoadTask.Result.Count > 0) {
                return await epgLoadTask;
            }
            return await DefaultListingsForChannelIds(new string[] {channelId}, start, end, int.MaxValue);
        }

        public override async Task<List<IEPGItem>> GetAssetsForChannelByCodeWithinRange (string code, DateTime start, DateTime end)
        {
            var epgLoadTask = base.GetAssetsForChannelByCodeWithinRange (code, start, end);
            if (await Task.WhenAny (new Task [] { epgLoadTask, Task.Delay (EPG_FETCH_TIMEOUT_MS)}) == epgLoadTask && epgLoadTask.Result.Count > 0) {
                return await epgLoadTask;
            }
            return await DefaultListingsForChannelCodes (new string [] { code }, start, end, int.MaxValue);
        }

        public override async Task<List<IEPGItem>> GetAssetsForChannelsAtTimeAsync (DateTime dateTime, params string[] channelIds)
        {
            var epgLoadTask = base.GetAssetsForChannelsAtTimeAsync (dateTime, channelIds);

            if (await Task.WhenAny (new Task [] { epgLoadTask, Task.Delay (EPG_FETCH_TIMEOUT_MS)}) == epgLoadTask && epgLoadTask.Result.Count > 0) {
                var items = await epgLoadTask;
                // Fetched items are matched to the requested ids by ChannelAssetId. Only channels
                // with no item get a fallback listing, with start and end both at dateTime and a
                // limit of 1.
                var missingChannelIds = channelIds.Where ((channelId) => {
                    return !items.Any((p2) => p2.ChannelAssetId == channelId );
                }).ToArray();
                if (missingChannelIds.Count () > 0) {
                    items.AddRange (await DefaultListingsForChannelAssetIds (missingChannelIds, dateTime, dateTime, 1));
                }
                return items;
            }
            return await DefaultListingsForChannelAssetIds (channelIds, dateTime, dateTime, 1);
        }

        public override async Task<List<IEPGItem>> GetAssetsForChannelsWithCodesAtTimeAsync (DateTime dateTime, params string[] channelCodes)
        {
            var epgLoadTask = base.GetAssetsForChannelsWithCodesAtTimeAsync (dateTime, channelCodes);
            if (await Task.WhenAny (new Task [] { epgLoadTask, Task.Delay (EPG_FETCH_TIMEOUT_MS)}) == epgLoadTask && epgLoadTask.Result.Count > 0) {
                var items = await epgLoadTask;
                // Works the same as the id variant, except that requested codes are matched
                // against each item's Tag.
                var missingChannelCodes = channelCodes.Where ((channelCode) => {
                    return !items.Any((p2) => p2.Tag == channelCode);
                }).ToArray();
                if (missingChannelCodes.Count () > 0) {
                    items.AddRange (await DefaultListingsForChannelCodes (missingChannelCodes, dateTime, dateTime, 1));
                }
                return items;
            }
            return await DefaultListingsForChannelCodes (channelCodes, dateTime, dateTime, 1);
        }

        async Task<List<IEPGItem>> DefaultListingsForChannelIds (string [] channelIds, DateTime startTime, DateTime endTime, int limit)
        {
            var channelManager = (await API.FetchSetupBundleAsync () as ZenvimexSetupBundle).ChannelManager;
            List<IEPGItem> items = new List<IEPGItem> ();
            foreach (var channelId in channelIds) {
                // The first channel with this id decides the tuner check. When several channels
                // share the id, the preferred one is queried.
                var channels = channelManager.GetChannelsWithChannelId (channelId);
                var channel = channels.First ();
                if (channel.IsFTA && channel.TunerEPG) {
                    if (channels.Count > 1) channel = GetPreferredOrDefaultChannelFromChannels (channels);
                    items.AddRange (_tvscanService.GetEPGItemsForChannel (channel, startTime, endTime, 
                        limit));
                }
                // This checks the whole list, not this channel alone: once any earlier channel has
                // produced items, later channels get no placeholder.
                if (items.Count == 0) {
                    items.Add (DefaultListingForChannel (channel));
                }
            }
            return items;
        }

        async Task<List<IEPGItem>> DefaultListingsForChannelAssetIds (string [] channelAssetIds, DateTime startTime, DateTime endTime, int limit)
        {
            var channelManager = (await API.FetchSetupBundleAsync () as ZenvimexSetupBundle).ChannelManager;
            List<IEPGItem> items = new List<IEPGItem> ();
            foreach (var channelId in channelAssetIds) {
                // Asset ids resolve to one channel, so no preferred-channel choice is made here.
                var channel = channelManager.GetChannelWithChannelAssetId (channelId);
                // countBefore makes the placeholder check per channel: a placeholder is added only
                // when the scan service returned nothing for this one.
                var countBefore = items.Count;
                if (channel.IsFTA && channel.TunerEPG) {
                    items.AddRange (_tvscanService.GetEPGItemsForChannel (channel, startTime, endTime, 
                        limit));
                }
                if (items.Count == countBefore) {
                    items.Add (DefaultListingForChannel (channel));
                }
            }
            return items;
        }

        async Task<List<IEPGItem>> DefaultListingsForChannelCodes (string [] channelCodes, DateTime startTime, DateTime endTime, int limit)
        {
            var channelManager = (await API.FetchSetupBundleAsync () as ZenvimexSetupBundle).ChannelManager;
            List<IEPGItem> items = new List<IEPGItem> ();
            foreach (var channelCode in channelCodes) {
                var channels = channelManager.GetChannelsWithCode (channelCode);
                var channel = channels.First ();
                var countBefore = items.Count;
                if (channel.IsFTA && channel.TunerEPG) {
                    if (channels.Count > 1) channel = GetPreferredOrDefaultChannelFromChannels (channels);
                    items.AddRange (_tvscanService.GetEPGItemsForChannel (channel, startTime, endTime, limit));
                }
                if (items.Count == countBefore) {
                    items.Add (DefaultListingForChannel (channel));
                }
            }
            return items;
        }

        /// <summary>
        /// Picks the first of the given channels unless the comma-separated TVScanChannelList
        /// narrows them. Candidates whose Id is in that list are ordered by list position. A single
        /// candidate is returned directly; with several, the first whose LCN is in PreferredLCNList
        /// wins. Example: channels B, A, C with scan list "C,A" give [C, A]. If A's LCN is in the
        /// preferred list, A is returned; if neither matches, the result is B, the first original
        /// channel.
        /// </summary>
        Channel GetPreferredOrDefaultChannelFromChannels (List<Channel> channels)
        {
            var channel = channels.First ();
            if(!String.IsNullOrEmpty(_appSettings.TVScanChannelList)) {
                var splitScannedChannelIds = _appSettings.TVScanChannelList.Split(',');
                var scannedChannelsListWithChannelIds = channels.Where((arg) => splitScannedChannelIds.Contains(arg.Id)).OrderBy((arg) => Array.IndexOf (splitScannedChannelIds, arg.Id)).ToList();
                if(scannedChannelsListWithChannelIds.Count > 1) {
                    if (!String.IsNullOrEmpty(_appSettings.PreferredLCNList)) {
                        var preferredLCNs = _appSettings.PreferredLCNList.Split(',');
                        var preferredIdFound = scannedChannelsListWithChannelIds.FirstOrDefault((arg) => preferredLCNs.Contains(arg.LCN));
                        if(preferredIdFound != null)
                            channel = preferredIdFound;
                    }
                } else if (scannedChannelsListWithChannelIds.Count == 1) {
                    channel = scannedChannelsListWithChannelIds.First();
                }
            }
            return channel;
        }

        /// <summary>
        /// Builds a placeholder listing titled "Searching for listings..." and flagged Default,
        /// spanning one hour centred on now.
        /// </summary>
        IEPGItem DefaultListingForChannel (Channel c)
        {            
            DateTime time = DateTime.UtcNow;
            // This is the index of the current half-hour of the UTC day, used in EventId. At 14:45
            // it is (14*60+45)/30 = 885/30 = 29, giving "<code>_29".
            int start = ((time.Hour * 60) + time.Minute)/30;
            EPGItem epg = new EPGItem ();
            epg.Default = true;
            epg.EventTitle = "Searching for listings...";
            epg.ChannelAssetId = c.Id;
            epg.ChannelId = c.ChannelId;
            epg.Tag = c.Code;
            epg.EventId = String.Format ("{0}_{1}", c.Code, start);
            epg.Rating = c.DefaultRating.ToClassificationCategory();
            // The duration is 3600 seconds as text. This matches the start and end below, which
            // sit 30 minutes either side of now, in whole seconds since
            // DateTimeExtensions.Epoch().
            epg.Duration = String.Format ("{0}", 60 * 60);
            epg._startTimeUTC = String.Format ("{0}", (int)(DateTime.UtcNow.AddMinutes (-30) - (DateTimeExtensions.Epoch ())).TotalSeconds);
            epg._endTimeUTC = String.Format ("{0}", (int)(DateTime.UtcNow.AddMinutes (30) - (DateTimeExtensions.Epoch ())).TotalSeconds);

            return epg;
        }
    }
}
