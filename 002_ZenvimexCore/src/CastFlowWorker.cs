using System;
using System.Threading.Tasks;
using OBSAFEN.Core;
using ChromecastLibrary;
using MvvmCross.Platform;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using System.Collections.Generic;
using System.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
	/// <summary>
	/// @class CastFlowWorker
	/// </summary>
	public class CastFlowWorker : BaseFlowWorker, ICastFlowWorker
	{
		public const string PLAY_CHROMECAST_FLOW_NAME = "PLAYCHROMECASTFLOW";
		private const int CHROMECAST_DEVICE_CONNECTED_TIMEOUT_MS = 2000;
		private const int CHROMECAST_DEVICE_CHECK_PERIOD_MS = 200;
		private readonly IFlowFactory _flowFactory;

		public CastFlowWorker(IFlowFactory flowFactory,
		                      ICastService castService)
			: base()
		{
			_flowFactory = flowFactory;
			_completion = 0.0;
			_castService = castService;
		}

		IAsset _asset;

		PlayerBehaviour _playerBehaviour;

		double _completion;

		/// <summary>
		/// With the specified asset.
		/// </summary>
		/// <param name="asset">Asset.</param>
		public IAssetFlowWorker WithAsset(IAsset asset)
		{
			_asset = asset;
			return this;
		}

		public ICastFlowWorker WithPlayerBehaviour(PlayerBehaviour playerBehaviour)
		{
			_playerBehaviour = playerBehaviour;
			return this;
		}

		public ICastFlowWorker WithCompletion(double completion)
		{
			_completion = completion;
			return this;
		}

		readonly ICastService _castService;

		/// <summary>
		/// Executes the operation.
		/// </summary>
		public override async Task<IFlowReceipt> ExecuteAsync()
		{
			return await PlayChromecast(_asset, _playerBehaviour);
		}

		protected async Task<FlowReceipt> PlayChromecast(IAsset iasset, PlayerBehaviour playerBehaviour)
		{

			// The receipt's initial success value is set by the FlowReceipt constructor. This
			// method sets it only on the tier failure and TryPlay paths.
			FlowReceipt receipt = new FlowReceipt(PLAY_CHROMECAST_FLOW_NAME);

			// Assets that are not AssetBase are not played.
			AssetBase asset = iasset as AssetBase;

			if (asset != null)
			{
				IEntitlementTierFlowWorker entTierFlowWorker = _flowFactory.ResolveFlowWorker<IEntitlementTierFlowWorker>();

				// The Chromecast tier is required before any casting is attempted.
				entTierFlowWorker.RequireEntitlementsTiers(Convert.ToInt32(EntitlementTier.CHROMECAST));

				IFlowReceipt entTierReceipt = await entTierFlowWorker.ExecuteAsync();

				if (!entTierReceipt.Success)
				{
					receipt.Success = false;
					receipt.AppendReceipt(entTierReceipt);
				}
				else
				{

					// A connection still in progress is waited for, up to the bundle's timeout.
					// The result of the wait is ignored and the state is checked again below.
					if (_castService.CastState == PCLCastState.Connecting)
					{
						IZenvimexSetupBundle bundle = (IZenvimexSetupBundle)await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();
						await WaitForCastConnection(bundle.ChromecastConnectionTimeout);
					}

					// The receiver can still be null just after the connection is made. It is
					// polled every 200 ms for up to 2000 ms.
					if (_castService.CastState == PCLCastState.Connected && _castService.ConnectedReciever == null)
					{
						// wait for a bit for this asyncronous callback to be processed
						// Sometimes ReceiverList is null when StartCast is called
						DateTime timeout = DateTime.UtcNow.Add(TimeSpan.FromMilliseconds(CHROMECAST_DEVICE_CONNECTED_TIMEOUT_MS));
						while (_castService.ConnectedReciever == null && DateTime.UtcNow < timeout)
						{
							await Task.Delay(CHROMECAST_DEVICE_CHECK_PERIOD_MS);
						}
					}

					// If the receiver is still missing here, nothing is played.
					if (_castService.IsConnected && _castService.ConnectedReciever != null)
					{
						PlaybackConfigResponse configResponse = await ZenvimexPlayerUtil.PerformConfigRequest(asset,
							playerBehaviour, false, _castService.ConnectedReciever.ID, _castService.ConnectedReciever.FriendlyName, _castService.ConnectedReciever.ModelName);

						if (configResponse != null && (String.IsNullOrEmpty(configResponse.ErrorCode)))
						{
							IPlatformProperties props = Mvx.Resolve<IPlatformProperties>();
							// Get current app connection and video quality setting to create the conneciton type 
							// this maps to the API stream key in the player config request stream collection.
							IApplicationSettings settings = Mvx.Resolve<IApplicationSettings>();

							// The stream key is the API connection name in upper case followed by
							// the quality. MEDIUM is mapped to HIGH, so for example "WIFI" with
							// MEDIUM gives "WIFIHIGH".
							string videoQuality = settings.VideoQualityForConnectionType(props.ConnectionType).ToString();
							string suffix = videoQuality == "MEDIUM" ? "HIGH" : videoQuality;
							string apiStreamKey = props.ToZenvimexAPIConnection().ToUpper() + suffix;

							VideoStream vStream = null;

							// Look for stream based on current settings / network, otherwise fallback to first stream so we have something to play.
							if (configResponse.PlayerConfig.Streams.ContainsKey(apiStreamKey))
							{
								vStream = configResponse.PlayerConfig.Streams[apiStreamKey];
							}
							else
							{
								// When there is no matching key, the first stream in the
								// dictionary is used. Dictionary order is not guaranteed, and an
								// empty collection gives null, in which case nothing plays.
								vStream = configResponse.PlayerConfig.Streams.Values.FirstOrDefault();
							}

							if (vStream != null)
							{
                                IZenvimexAuthenticationSession authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();

								// for handling any exceptions that may get thrown by the cast service
								try
								{
									receipt.Success = await _castService.TryPlay(
										asset,
										new MELVOTRAVideoItem(vStream.StreamUrl,
										                 configResponse.PlayerConfig.FullLicenceUrl,
										                 vStream.LicenceUrl,
										                 TimeSpan.FromSeconds(_completion * asset.Duration),
										                 MELVOTRAStreamType.Direct, false, false, vStream.MimeType),
										configResponse.PlayerConfig,
										_castService.ConnectedReciever.ID,
                                        authSession.Username,
										_castService.ConnectedReciever.FriendlyName);
								}
								catch (Exception)
								{
									receipt.Success = false;
								}
							}
						}
						else
						{
							// Both a null response and one carrying an error code reach the error
							// flow.
							await _flowFactory.ResolveFlowWorker<IPlayerErrorFlow>().WithPlaybackConfigResponse(configResponse).ExecuteAsync();
						}
					}
				}
			}

			return await Task.FromResult(receipt);
		}

		/// <summary>
		/// Waits for the cast connection.
		/// 
		/// This method should be used when a connection is in progress and playback needs to wait
		/// for a successful connection before continuing.
		/// </summary>
		/// <returns>The for cast connection.</returns>
		/// <param name="timeout">Timeout.</param>
		private async Task<bool> WaitForCastConnection(TimeSpan timeout)
		{
			var waiter = new CastConnectionWaiter(_castService);

			return await waiter.WaitForConnection(timeout);
		}

		/// <summary>
		/// Turns the connection-changed event into a task that can be awaited. The semaphore guards
		/// the listener list, because the event can fire while a waiter is being added or removed.
		/// </summary>
		private class CastConnectionWaiter
		{
			private readonly ICastService Cast;
			private List<Tuple<System.Threading.Tasks.TaskCompletionSource<bool>, bool>> Listeners;
			private System.Threading.SemaphoreSlim listenerSemaphore;

			public CastConnectionWaiter(ICastService service)
			{
				Cast = service;
				listenerSemaphore = new System.Threading.SemaphoreSlim(1, 1);

				Listeners = new List<Tuple<System.Threading.Tasks.TaskCompletionSource<bool>, bool>>();
				// The handler is never unsubscribed, so the service keeps the waiter alive.
				Cast.CastConnectionChanged += Cast_CastConnectionChanged;
			}

			async void Cast_CastConnectionChanged(object sender, bool connected)
			{
				await listenerSemaphore.WaitAsync();

				// Only listeners waiting for this particular state are released. A listener that
				// has already completed is left as it is.
				var toRelease = Listeners.Where(x => x.Item2 == connected);

				foreach (var release in toRelease)
				{
					release.Item1.TrySetResult(true);
				}

				listenerSemaphore.Release();
			}

			public async Task<bool> WaitForConnection(TimeSpan timeout)
			{
				var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
				var listenerInfo = new Tuple<System.Threading.Tasks.TaskCompletionSource<bool>, bool>(tcs, true);

				// Lock add to listeners.
				await listenerSemaphore.WaitAsync();
				Listeners.Add(listenerInfo);
				listenerSemaphore.Release();

				// Whether the wait completes or times out, the listener is removed. The value
				// false is returned on timeout.
				return await PhxTask.AwaitWithTimeout(tcs.Task, timeout, false, closure: async () =>
				{
					await listenerSemaphore.WaitAsync();
					Listeners.Remove(listenerInfo);
					listenerSemaphore.Release();
				},
					timeoutAction: async () =>
				{
					await listenerSemaphore.WaitAsync();
					Listeners.Remove(listenerInfo);
					listenerSemaphore.Release();
				});
			}

		}
	}
}
