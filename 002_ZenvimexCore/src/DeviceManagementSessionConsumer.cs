using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using System.Collections.Generic;

using OBSAFEN.Core;
using Phoenix.Core;
using Zenvimex.API;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{


	public class DeviceManagementSessionConsumer : BaseSessionConsumer, IDeviceManagementSessionController, IPlayerSessionConsumer
	{

		// Progress update timer (cancellable)
		private Timer _progressTimer { get; set; }
		// When update session progress API was last called successfully
		private System.DateTime _lastUpdateProgress;

		/// <summary>
		/// Get / Set Progress Timing
		/// </summary>
		public int ProgressTiming { get; set; }
		/// <summary>
		/// Get / Set should we track session?
		/// </summary>
		public bool TrackSession { get; set; }
		/// <summary>
		/// Sesion Id with require for asset (API)
		/// </summary>
		public string SessionId { get; set; }
		/// <summary>
		/// Check asset match for session in local video
		/// </summary>
		public bool LocalVideo { get; set; }
		/// <summary>
		/// The asset for the session.
		/// </summary>
		public AssetBase Asset { get; set; }

		public PlayerBehaviour CurrentPlayerBehaviour { get; set; }

		public double PlayerCompletion {
			get {
				try
				{
					// Clamped to 0..1, so a position past the end reports 1. Example: 30 s into a
					// 120 s asset gives 0.25.
					LastKnownCompletion = Math.Max(0, Math.Min(1, Player.Position.TotalSeconds / Asset.Duration));
				}
				catch (Exception)
				{
					// Core can throw an exception from time to time when the media has been closed.
					// Ignore the exception and return the Completion value.
				}

				// If the player throws, the value from the last successful read is returned; it
				// starts at 0.
				return LastKnownCompletion;
			}
		}

		public double LastKnownCompletion = 0f;

		/// <summary>
		/// Raised when an error occurs during playback (progress timer).
		/// </summary>
		public event EventHandler<PlaybackConfigResponse> Error;

		/// <summary>
		/// Raises the error event.
		/// </summary>
		/// <param name="r">Playback configuration error response.</param>
		protected void OnError(PlaybackConfigResponse r)
		{
			if (Error != null)
			{
				Error(this, r);
			}
		}

		private void CreateProgressTimer()
		{
			// Only one timer exists at a time, so repeated Playing or Resuming states reuse it
			// instead of stacking handlers.
			if (_progressTimer == null)
			{
				_progressTimer = new Timer();
				_progressTimer.Interval = 5000; // Update session progress every 5 seconds
				_progressTimer.AutoReset = true;
				_progressTimer.Elapsed += ProgressTimer_Elapsed;
			}
		}

		private void StopProgressTimer()
		{
			if (_progressTimer != null)
			{
				// Unsubscribe before disposing so no tick already queued can reach the handler
				// after the stop.
				_progressTimer.Elapsed -= ProgressTimer_Elapsed;
				_progressTimer.Stop();
				_progressTimer.Dispose();
				_progressTimer = null;

			}
		}

		/// <summary>
		/// Handles the progress timer Elapsed event.
		/// </summary>
		void ProgressTimer_Elapsed(object sender, EventArgs e)
		{
			// Downloaded playback never reports progress to the server.
			if (LocalVideo) { return; }

			Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(
				async () => {

					var response = await UpdateSessionProgressAsync();
					// A null response means nothing was sent (throttled, untracked or failed) and
					// raises no error.
					if (response != null && response.HasError()) OnError(response);

				});

		}

		/// <summary>
		/// Consumes the session state change
		/// </summary>
		/// <param name="state">State. </param>
		/// <param name="assetInterface">Asset interface. </param>
		/// <param name="info">Info. </param>
		public override void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
		{
			if (LocalVideo) { return; }

			// States not listed leave the timer running or stopped as it was.
			switch (state)
			{ // when we want a timer update

				case PlayerSessionState.AssetPlaying:
				case PlayerSessionState.AssetResuming:
					{
						// Setup the timer for updating the session progress every 5 seconds.
						CreateProgressTimer();
						_progressTimer.Start();
						break;
					}
				case PlayerSessionState.AdEpisodeCompleted:
				case PlayerSessionState.AdPodCompleted:
				case PlayerSessionState.AdEpisodeSkipped:
				case PlayerSessionState.AssetFinished:
				case PlayerSessionState.SessionFinished:
				// Opening or closing a stream stops updates; they resume only on the next
				// AssetPlaying or AssetResuming.
				case PlayerSessionState.StreamOpened:
				case PlayerSessionState.StreamClosed:
					{
						StopProgressTimer();
						break;
					}
			}
		}


		#region API Calls

		/// <summary>
		/// Updates the session with the playback session information and the progress status.
		/// </summary>
		public async Task<PlaybackConfigResponse> UpdateSessionStartedAsync()
		{
			// Needs Asset to be set, unlike the completion call.
			PlaybackConfigResponse response = await UpdateSessionAsync(PlaybackSessionState.STARTED, PlayerCompletion, Asset.Duration);
			// Resets the throttle so the first progress update waits a full ProgressTiming after
			// start.
			_lastUpdateProgress = DateTime.Now;
			return ProcessErrorAsync(response, true);
		}


		/// <summary>
		/// Updates the session with the playback session information and the progress status.
		/// </summary>
		public async Task<PlaybackConfigResponse> UpdateSessionProgressAsync()
		{

			PlaybackConfigResponse response = null;
			// The timer ticks every 5 s but a request goes out only once more than ProgressTiming
			// seconds have passed. With 30, about every seventh tick sends. The first call always
			// sends because the field starts at DateTime.MinValue. The timestamp moves after every
			// attempt, whatever the response.
			if (DateTime.Now.Subtract(_lastUpdateProgress).TotalSeconds > ProgressTiming)
			{
				response = await UpdateSessionAsync(PlaybackSessionState.PROGRESS, PlayerCompletion, Asset.Duration);
				_lastUpdateProgress = System.DateTime.Now;
				return ProcessErrorAsync(response, true);
			}

			return response;
		}

		/// <summary>
		/// Updates the session content complete async.
		/// </summary>
		/// <returns>The session complete async.</returns>
		public async Task<PlaybackConfigResponse> UpdateSessionCompleteAsync()
		{
			// Tolerates a missing Asset by sending 0 duration, which also drops the completion
			// parameters.
			PlaybackConfigResponse response = await UpdateSessionAsync(PlaybackSessionState.FINISHED, PlayerCompletion, Asset == null ? 0 : Asset.Duration);
			_lastUpdateProgress = System.DateTime.Now;
			return ProcessErrorAsync(response, true);
		}

		/// <summary>
		/// Protected worker function for updating the session.
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="state">State.</param>
		/// <param name="progress">Progress.</param>
		/// <param name="duration">Duration.</param>
		protected async Task<PlaybackConfigResponse> UpdateSessionAsync(PlaybackSessionState state, double progress = 0, int duration = 0)
		{
			PlaybackConfigResponse response = null;

			// Untracked or local sessions return null without making a request.
			if (TrackSession && !LocalVideo)
			{
				var req = new Phoenix.Core.BaseDataRequest(Mvx.Resolve<IHttpClientFactory>());
				req.PreventConnectionCheck();
				req.WithQueryParameter("format", "xml2");

				// Both values are omitted together when either is zero, for example before the
				// position has moved.
				if (progress > 0 && duration > 0)
				{
					req.WithQueryParameter("completion", progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
					req.WithQueryParameter("duration", duration.ToString());
				}

				try
				{
					IPlatformProperties properties = Mvx.Resolve<IPlatformProperties>();
					IApplicationProperties appInfo = Mvx.Resolve<IApplicationProperties>();
					IZenvimexAuthenticationSession user = Mvx.Resolve<IZenvimexAuthenticationSession>();

					var content = new System.Collections.Generic.Dictionary<string, string>()
				{
					{ "deviceId", properties.DeviceID       },
					{ "loginToken", user.LoginToken         },
					{ "sessionId", SessionId                },
					{ "sessionStatus", state.ToString()     }
				};


					req.WithContent(HttpContentType.UrlEncoded, content);
					req.WithUrl(Mvx.Resolve<IEndPoint>().SecureServerBase("api/playback.class.api.php/GOupdateSession/").UrlCombine((CurrentPlayerBehaviour == PlayerBehaviour.LIVE ? appInfo.LiveSiteID : appInfo.VODSiteID) + "/" + (Asset.Id)));
					req.WithQueryParameter("appID", appInfo.ProductName);

					// Any exception from resolving services or the request leaves response null.
					response = await req.GetAsync().ToPlaybackConfigResponse();

				}
				catch (Exception)
				{
					// Error is going to be raised from ProcessError check in calling methods.
				}


			}

			return response;
		}

		/// <summary>
		/// Reduces network connectivity issues down to no difference in user expierience.
		/// </summary>
		/// <returns>The error async.</returns>
		/// <param name="response">Response.</param>
		/// <param name="isSession">If set to <c>true</c> is session.</param>
		private PlaybackConfigResponse ProcessErrorAsync(PlaybackConfigResponse response, bool isSession)
		{
			// Every caller in this class passes true, so the response is returned unchanged. The
			// replacement response applies only to non-session calls while RssStatus is set.
			if (!string.IsNullOrEmpty(Mvx.Resolve<IPlatformProperties>().RssStatus) && !isSession)
			{
				return new PlaybackConfigResponse("JV0001", null, true, true);
			}
			return response;
		}

		#endregion
		#region Admin/Cleanup


		/// <summary>
		/// Pause the player. Maintains the player resources (AssetSelectionViewModel / pushes time updates / playback confiogs).
		/// </summary>
		public override void OnPause()
		{
			// Progress stops while paused and restarts from the next playing or resuming state
			// change.
			StopProgressTimer();
			base.OnPause();
		}

		/// <summary>
		/// Cleanup the player. Called when tearing down the player (including after an OnError if we cant load).
		/// </summary>
		public override void Cleanup()
		{
			StopProgressTimer();
			base.Cleanup();
		}

		#endregion

		/// <summary>
		/// Session status sent to the update session API.
		/// </summary>
		protected enum PlaybackSessionState
		{
			/// <summary>
			/// Names are sent as sessionStatus via ToString, so renaming a member changes the value
			/// sent.
			/// </summary>
			STARTED = 0,
			PROGRESS = 1,
			FINISHED = 2
		}
	}

}
