/*
 * Builds a list of channel groups from the setup bundle's channels so the user can pick one
 * channel per slot, then saves the picks as a comma-separated LCN list and tells subscribers what
 * changed. The constructor registers the title and postcode copy and starts the channel load in
 * the background without waiting for it. The background load fills Channels and sets
 * _channelsLoaded. Finalize reads both, so nothing is saved or published unless the load finished.
 */
using MvvmCross.Platform;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
	public class ManageTVChannelsViewModel: PhxViewModel
	{
		IFormattedText _title;
		public IFormattedText Title
		{ 
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		IFormattedText _postcode;
		public IFormattedText Postcode
		{ 
			get { return _postcode; }
			set { SetProperty(ref _postcode, value); }
		}

		List<ChannelGroup> _channels;
		public List<ChannelGroup> Channels 
		{
			// The getter creates an empty list the first time it is read, so Channels is never
			// null, even before loading finishes.
			get { return _channels = _channels ?? new List<ChannelGroup> (); }
			private set { SetProperty (ref _channels, value); }
		}

        readonly IAppCopySetter _copySetter;
        readonly ITVScanService _scanService;
        readonly IZenvimexAPIService _apiService;
        readonly IZenvimexApplicationSettings _appSettings;
        IMvxMessenger _mvxMessenger;
        /// <summary>
        /// Written by the background load and read in Finalize, which can run on another thread; it
        /// stays false if loading failed or is still running.
        /// </summary>
        volatile bool _channelsLoaded;

        public ManageTVChannelsViewModel(IAppCopySetter copySetter, ITVScanService scanService, IZenvimexAPIService apiService, IApplicationSettings appSettings, IMvxMessenger mvxMessenger)
		{
            _scanService = scanService;
            _apiService = apiService;
            // The cast throws InvalidCastException from the constructor if the settings object
            // does not implement IZenvimexApplicationSettings.
            _appSettings = (IZenvimexApplicationSettings)appSettings;
            _mvxMessenger = mvxMessenger;

            _copySetter = copySetter;
			_copySetter.RegisterCopy (ZenvimexAppCopy.TV_SCAN_MANAGE_CHANNELS_TITLE);
			_copySetter.RegisterCopy (ZenvimexAppCopy.TV_SCAN_MANAGE_CHANNELS_POSTCODE);

			_copySetter.ApplyAsync (formattedItems => {
				foreach (var formattedItem in formattedItems) {
					if (formattedItem.Id == ZenvimexAppCopy.TV_SCAN_MANAGE_CHANNELS_TITLE) {
						Title = formattedItem;
					} else if (formattedItem.Id == ZenvimexAppCopy.TV_SCAN_MANAGE_CHANNELS_POSTCODE) {
						// The postcode copy is filled in with the postcode saved for the last TV
						// scan.
						Postcode = formattedItem.WithCopyParams (_appSettings.TVScanPostCode);
					}
				}
			});

            LoadChannelList();
		}

        void LoadChannelList()
        {
            // The constructor does not wait for this task, so the view can show an empty list
            // until Channels is replaced.
            Task.Run(async () => {
              try {
                LoadingState = LoadingState.LOADING;
                var setupBundle = (IZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync();

                var validChannelIds =_appSettings.TVScanChannelList.Split(',').ToList();
                var validLCNs = _scanService.GetTerrestrialChannels().Select(arg => arg.DisplayNumber).ToList();
                // A channel is kept only if it is FTA, its LCN matches a display number from the
                // terrestrial scan, and its Id is in the saved scan list. Sorting by slot, then
                // LCN, puts channels that share a slot next to each other.
                var validChannels = setupBundle.ChannelManager.Channels.Where(arg => arg.IsFTA && validLCNs.Contains(arg.LCN) && validChannelIds.Contains(arg.Id)).OrderBy(arg => arg.SlotNumber).ThenBy(arg => arg.LCN).ToList();;

                var groups = new List<ChannelGroup>();
                ChannelGroup currentGroup = null;
                foreach (var channel in validChannels)
                {
                    // Grouping depends on that sort. For example, slots 1, 1, 2 give two groups;
                    // the first group holds two channels and its lowest-LCN channel becomes
                    // DefaultChannel.
                    if (currentGroup == null || currentGroup.SlotNumber != channel.SlotNumber)
                    {
                        currentGroup = new ChannelGroup {
                            Channels = new List<Channel> { channel },
                            SlotNumber = channel.SlotNumber,
                            DefaultChannel = channel
                        };
                        groups.Add(currentGroup);
                    }
                    else
                    {
                        currentGroup.Channels.Add(channel);
                    }
                }


                // Select the default channels from channel groups
                foreach (var item in groups)
                {
                    // Each group starts with its first channel selected; the saved preferences
                    // below may change this.
                    item.SelectedChannelIndex = 0;
                }

                var channelMasks = _appSettings.PreferredLCNList;
                if (!string.IsNullOrEmpty(channelMasks))
                {
                    var lcns = channelMasks.Split(',');
                    foreach (var lcn in lcns)
                    {
                        // For each saved LCN, the first group that contains it has that channel
                        // selected. A saved LCN that no longer appears leaves its group at index
                        // 0.
                        var channelGroup = groups.FirstOrDefault(arg => arg.Channels.Select(c => c.LCN.Trim()).Contains(lcn.Trim()));
                        if (channelGroup != null)
                        {
                            var index = channelGroup.Channels.FindIndex(obj => obj.LCN == lcn);
                            if (index >= 0) {
                                channelGroup.SelectedChannelIndex = index;
                            }
                        }
                    }
                }



				Channels = groups;
				_channelsLoaded = true;

				// Channels is set first, then the state switches to LOADED after a 250 ms pause.
				await Task.Delay(250);
				LoadingState = LoadingState.LOADED;
              } catch (Exception) {
                // Any failure is swallowed. The state still becomes LOADED, but _channelsLoaded
                // stays false, so Finalize saves nothing.
                LoadingState = LoadingState.LOADED;
              }
            });
        }


		public override async Task Finalize ()
		{
            // Without a completed load, Channels may be empty, so the saved preferences are left
            // untouched.
            if (!_channelsLoaded)
            {
                await base.Finalize();
                return;
            }
            var chList = new List<string>(); // To store the channel LCNs in local storage
            // Starts as true, so a first save with no earlier list always reports a change.
            bool hasChanged = true;
            foreach (var group in Channels)
            {
                // Takes one LCN per group, in group order.
                chList.Add(group.Channels[group.SelectedChannelIndex].LCN);                
            }
            var chString = string.Join(",", chList);


            string[] oldChannelIds = new string[]{};
            if (!string.IsNullOrEmpty(_appSettings.PreferredLCNList))
            {
                var oldLcns = _appSettings.PreferredLCNList.Split(',');
                var newLcns = chString.Split(',');

                // checking if LCN positions have changed
                hasChanged = oldLcns.Union(newLcns).Except(oldLcns.Intersect(newLcns)).Any();

                // Checking if LCN slot has changed, if yes then add the ChannelIDs for that slot
                var changedLCNs = oldLcns.Except(newLcns);
                // Example: old "7,9" and new "7,10" have the symmetric difference {9,10}, so
                // hasChanged is true. changedLCNs is {9}, and the channels in the current groups
                // with LCN 9 give oldChannelIds, with duplicates by ChannelId removed.
                if (changedLCNs.Any())
                {
                    var channels = new List<Channel>();
                    foreach (var grp in Channels)
                    {
                        channels.AddRange(grp.Channels.Where(c => changedLCNs.Any(lcn => lcn.Equals(c.LCN)))
                                                      .Select(c => c));
                    }
                    var uniqueChCollection = channels.UniqueBy(c => c.ChannelId);
                    // The channel ids of the dropped LCNs.
                    oldChannelIds = uniqueChCollection.Select(c => c.ChannelId).ToArray();
                }
            }

			// This is overwritten only after the comparison, because the comparison needs the old
			// value.
			_appSettings.PreferredLCNList =  chString;
			await _appSettings.PersistAsync ();

            // Send a message that the scannable channel list has changed
            if (_mvxMessenger.HasSubscriptionsFor<ScanChannelChangeMessage>())
            {
                // The message carries the change flag and the dropped channel ids; it is sent only
                // when something is subscribed.
                _mvxMessenger.Publish<ScanChannelChangeMessage>(new ScanChannelChangeMessage(this, hasChanged, oldChannelIds));
            }
            await base.Finalize();
		}
	}
}
