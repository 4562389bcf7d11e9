/*
 * Default player session consumer whose callbacks all do nothing, so subclasses override only the
 * events they need. ApplyPlayerContext stores the player weakly and InitialiseAsync sets
 * IsInitialised. PlayerDateTime derives a UTC wall-clock time for the current playback point from
 * the player when the player has a usable position and duration.
 */
using System;
using System.Threading.Tasks;
using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.Core.ViewModels.Player.v2;

namespace Zenvimex.Core
{
	public class BaseSessionConsumer : IZenvimexAssetPlayerSessionConsumer
	{
		protected bool IsInitialised { get; private set; }

		private AssetBase _asset;
		public AssetBase Asset
		{
			get
			{
				return _asset; 
			}
			set
			{ 
				_asset = value; 
			}
		}

		private AssetBase _showAsset;
		public AssetBase ShowAsset
		{
			get
			{
				return _showAsset; 
			}
			set
			{ 
				_showAsset = value;
			}
		}

		/// <summary>
		/// Held weakly so the consumer does not keep the player alive. Player returns null once the
		/// player has been collected, and assigning null leaves the existing reference in place.
		/// </summary>
		private WeakReference<IXSUPlayer> _player;

		private DateTime _playerDateTime;

		public TimeSpan LastInitialisedPosition { get; set; }

		protected IXSUPlayer Player
		{
			get
			{
				IXSUPlayer player = null;
				if (_player != null) _player.TryGetTarget(out player);
				return player;
			}
			set
			{
				if(null == value) return;
				_player = new WeakReference<IXSUPlayer>(value);
			}		
		}

		/// <summary>
		/// With a live player, a position other than MinValue and a positive duration, returns UTC
		/// now minus Duration plus the position. LastInitialisedPosition is preferred unless it is
		/// MinValue or zero. For example, a 60 min duration and 45 min position give now minus 15
		/// min. Otherwise the stored value is returned.
		/// </summary>
		protected DateTime PlayerDateTime
		{
			get
			{
				if(Player != null && Player.Position != TimeSpan.MinValue && Player.Duration > TimeSpan.Zero)
				{
					var nowDateTime = DateTime.Now;
					nowDateTime = nowDateTime.ToUniversalTime();
					nowDateTime = nowDateTime.Subtract(Player.Duration);
					return nowDateTime
						.Add(LastInitialisedPosition == TimeSpan.MinValue || LastInitialisedPosition == TimeSpan.Zero
							? Player.Position : LastInitialisedPosition);
				}
				return _playerDateTime;
			}
			set
			{
				_playerDateTime = value;
			}
		}

		public BaseSessionConsumer ()
		{
			IsInitialised = false;
		}

		public virtual void ConsumeSeekComplete (TimeSpan target, TimeSpan actual)
		{
		}

		public virtual void ConsumeSeekStarted (TimeSpan target)
		{
		}

		public virtual Task InitialiseAsync ()
		{
			IsInitialised = true;
			return Task.FromResult(true);
		}

		public virtual void ApplyPlayerContext (OBSAFEN.Core.IXSUPlayer player)
		{
			Player = player;
		}

		public virtual void ConsumeSessionStateChanged (PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
		{
		}

		public virtual void ConsumeSessionEvent (PlayerSessionEvent evt, IAsset assetInterface, PlaybackSessionInfo info)
		{
		}

		public virtual bool SupportsOfflineAssets ()
		{
			return false;
		}

		public virtual void ConsumeAdStart (IAsset asset, PlaybackSessionInfo info)
		{
		}

		public virtual void ConsumeAdEnd (IAsset asset, PlaybackSessionInfo info)
		{
		}

		public virtual void OnPause ()
		{
		}

		public virtual void OnResume ()
		{
		}

		public virtual void Cleanup ()
		{
		}
	}
}
