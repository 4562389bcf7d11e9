/*
 * Keeps an in-memory, start-ordered queue of EPG items for one channel, covering an hour before
 * now to 35 minutes after, so the player can look up the programme at a given moment.
 * InitWindowWithChannelCode must run first: it resolves the channel and sets the code that the
 * initial fill and later refreshes use. The constructor subscribes to EPG change messages. Changes
 * for that channel trigger UpdateWindow, which drops old items and appends newer ones.
 * GetAssetForChannelAtTime reads the window and falls back to the EPG service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Phoenix.Core;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
	/// <summary>
	/// Provider for a window in time to use as the sliding EPG window
	/// built for going back and forth from the player.
	/// </summary>
	public class ZenvimexEPGChannelWindow
	{
		private readonly IEPGService _epgService;

		private readonly IZenvimexAPIService _api;

		private readonly IMvxMessenger _hub;

		private readonly TimeSpan _postLiveWindowSize = TimeSpan.FromMinutes (35);

		private readonly TimeSpan _preLiveWindowSize = TimeSpan.FromMinutes (60);

		private readonly Queue<IEPGItem> _window = new Queue<IEPGItem> ();

		private IZenvimexSetupBundle _setupBundle;

		private string _channelCode;

		/// <summary>
		/// The messenger keeps the subscription only while this token is referenced, so it is held
		/// for the object's lifetime.
		/// </summary>
		private MvxSubscriptionToken _epgSubscriptonToken;

		public ZenvimexEPGChannelWindow (IEPGService epgService, IMvxMessenger hub, IZenvimexAPIService api)
		{
			_epgService = epgService;

			_hub = hub;

			_api = api;

			_epgSubscriptonToken = _hub.Subscribe<EPGChangeMessage> (async obj => await HandleEPGMessage (obj));
		}

		/// <summary>
		/// The argument is tried as a channel asset id, then as a channel code, then as a channel
		/// id; the first match supplies the code.
		/// </summary>
		public async Task InitWindowWithChannelCode (string channelAssetIdOrChannelCodeOrChannelId)
		{
			if (_setupBundle == null) 
			{
				var setupBundle = await _api.FetchSetupBundleAsync ();

				_setupBundle = (IZenvimexSetupBundle)setupBundle;
			}

			var channel = _setupBundle.ChannelManager.GetChannelWithChannelAssetId (channelAssetIdOrChannelCodeOrChannelId);

			if (channel is null) 
			{
				channel = _setupBundle.ChannelManager.GetChannelWithCode (channelAssetIdOrChannelCodeOrChannelId);
			}

			if (channel is null) 
			{
				channel = _setupBundle.ChannelManager.GetChannelWithChannelId (channelAssetIdOrChannelCodeOrChannelId);
			}

			_channelCode = channel.Code;

			// Items are appended in start-time order, which UpdateWindow relies on when trimming
			// from the front.
			foreach (var item in (await _epgService.GetAssetsForChannelByCodeWithinRange (_channelCode, DateTime.UtcNow - _preLiveWindowSize, DateTime.UtcNow + _postLiveWindowSize)).OrderBy (x => x.StartTimeUTC)) 
			{
				_window.Enqueue (item);
			}
		}

		private async Task HandleEPGMessage (EPGChangeMessage msg)
		{
			if (msg.ChangeForChannelCode (_channelCode) != null) 
			{
				await UpdateWindow ();
			}
		}

		private async Task InitWindow ()
		{
			foreach (var item in (await _epgService.GetAssetsForChannelByCodeWithinRange (_channelCode, DateTime.UtcNow - _preLiveWindowSize, DateTime.UtcNow + _postLiveWindowSize)).OrderBy (x => x.StartTimeUTC)) 
			{
				_window.Enqueue (item);
			}
		}

		private async Task UpdateWindow ()
		{
			var startRange = DateTime.UtcNow - _postLiveWindowSize;

			if (_window.Count == 0) 
			{
				//Init
				await InitWindow ();
			} 
			else 
			{
				// The queue is in start order, so all items starting before the cutoff (now minus
				// 35 minutes) sit at the front, and dequeuing that many removes exactly them. For
				// example, at 12:00 the cutoff is 11:25, and items starting at 10:30, 11:00 and
				// 11:30 lead to two dequeues.
				foreach (var asset in _window
					.Where (x => x.StartTimeUTC < startRange)
					.ToList ()) 
				{
					_window.Dequeue ();
				}

				var lastItem = _window.LastOrDefault ();

				// Only the gap from the last item's end up to 35 minutes past now is fetched and
				// appended.
				if (lastItem != null) 
				{
					//Enqueue new items off the front, avoid contigous DB hit
					foreach (var item in (await _epgService.GetAssetsForChannelByCodeWithinRange (
						_channelCode, lastItem.EndTimeUTC, DateTime.UtcNow + _postLiveWindowSize)).OrderBy (x => x.StartTimeUTC)) 
					{
						_window.Enqueue (item);
					}
				} 
				else 
				{
					//We'll never expect this, but just in case
					await InitWindow ();
				}
			}
		}

		public async Task<AssetBase> GetAssetForChannelAtTime (DateTime playerDateTime, string channelAssetId)
		{
			if (_setupBundle == null) 
			{
				var setupBundle = await _api.FetchSetupBundleAsync ();

				_setupBundle = (IZenvimexSetupBundle)setupBundle;
			}

			//Need to make sure the asset is a live and is one of the broadcast channels
			var liveChannel = _setupBundle.ChannelManager.GetChannelWithChannelAssetId (channelAssetId);

			//First, check the window
			var localAsset = (EPGItem)_window.FirstOrDefault (x => x.StartTimeUTC <= playerDateTime && x.EndTimeUTC >= playerDateTime && x.Tag == liveChannel.Code);

			//Second, check the DB
			if (localAsset is null) 
			{
				// The window match is inclusive at both ends. A miss, including any request for a
				// channel other than the window's own, falls back to querying the EPG service at
				// that time.
				var result = await _epgService.GetAssetsForChannelsWithCodesAtTimeAsync (playerDateTime, new []{ liveChannel.Code });

				localAsset = (EPGItem)result.FirstOrDefault ();
			}

			AssetBase newLiveAsset = null;

			// The EPG item is converted and its Id is replaced by channelAssetId, so the result
			// carries the channel asset's id rather than the programme's.
			if (localAsset != null) 
			{
				//Transform the asset into a zenvimex asset
				newLiveAsset = new AssetBase ().Convert (localAsset, typeof(AssetBase), null, null);

				//Assert
				newLiveAsset.Id = channelAssetId;
			}

			return await Task.FromResult (newLiveAsset);
		}
	}
}
