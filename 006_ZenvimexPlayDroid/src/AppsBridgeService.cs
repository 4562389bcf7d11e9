/*
 * Bridges system package and OTA broadcasts into the app and turns OTA status into user prompts.
 * AppsService is a sticky service: it listens for package added/removed and OTA status broadcasts,
 * and re-sends them through LocalBroadcastManager. AppsBridgeService starts that service, listens
 * for the local broadcasts, and refreshes the apps carousel or records OTA status in application
 * settings. OTA status is handled at once while the app is started. When the app is not started it
 * is held as pending, and WillResumeApplication or a delayed task on resume handles it later.
 * ProcessSettingsUpdateStatus runs under a lock, picks one stored status by priority, and shows a
 * mandatory or optional prompt. The prompt can send the apply broadcast and clear the stored
 * status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Service.Notification;
using Cirrious.CrossCore;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Core.Analytics;
using Phoenix.Platform;
using Phoenix.Platform.Apps;
using Phoenix.Platform.Droid;
using Android.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Content.PM;
using Cirrious.MvvmCross.Plugins.Messenger;
using Android.Service.Wallpaper;
using AppLauncher;

namespace Zenvimex.Play.Droid
{
    [Service(Label = "AppsService", Name = "zenvimex.play.droid.AppsService"), IntentFilter(new[] { "zenvimex.play.droid.AppsService" })]
    public class AppsService : Android.App.Service
    {
        public const string ACTION_APP_LIST_INVALIDATED = "LaunchItemsManager.APP_LIST_INVALIDATED";
        public const string ACTION_OTA_STATUS = "foxtelnow.box.launcher.OTA_STATUS";
        private EventSourceBroadcastReceiver _otaStatusReceiver;
        private PackageBroadcastListener _packageListener;
        private IBinder _binder;

        // Each bind makes a new in-process binder that hands out this service instance directly.
        // AppsServiceConnection later unwraps it.
        public override IBinder OnBind(Intent intent)
        {
            _binder = new AppsServiceBinder(this);
            return _binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Mvx.TaggedTrace("AppsService", "OnStartCommand");    
            // Sticky asks Android to restart the service after it is killed, so the receivers
            // registered in OnCreate come back.
            return Android.App.StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Mvx.TaggedTrace("AppsService", "OnCreate");
			_packageListener = new PackageBroadcastListener((string obj) => 
			{
				Mvx.TaggedTrace("AppsService", "PackageBroadcastListener {0}", obj);
                InvalidateAppsList();
			});
			IntentFilter packageIntentFilter = new IntentFilter ();
			packageIntentFilter.AddAction ("android.intent.action.PACKAGE_ADDED");
			packageIntentFilter.AddAction ("android.intent.action.PACKAGE_REMOVED");
			// Package added/removed broadcasts carry a "package:" data URI, so without this data
			// scheme the filter would not match them.
			packageIntentFilter.AddDataScheme ("package");
			this.RegisterReceiver (_packageListener, packageIntentFilter);

            _otaStatusReceiver = new EventSourceBroadcastReceiver ();
            _otaStatusReceiver.Receive += OTAStatusReceiver_Receive;
			var otaStatusFilter = new IntentFilter ("foxtelnow.box.launcher.OTA_STATUS");
            // Only this action is registered here; the action check in OTAStatusReceiver_Receive
            // filters the same value again.
            RegisterReceiver (_otaStatusReceiver, otaStatusFilter);
		}

		public override void OnDestroy()
        {
            Mvx.TaggedTrace("AppsService", "OnDestroy");
			UnregisterReceiver (_packageListener);
            _otaStatusReceiver.Receive -= OTAStatusReceiver_Receive;
            UnregisterReceiver(_otaStatusReceiver);
            base.OnDestroy();
        } 

        void InvalidateAppsList(){
            LocalBroadcastManager.GetInstance(this).SendBroadcast(new Intent(ACTION_APP_LIST_INVALIDATED));
        }

		private void OTAStatusReceiver_Receive(object sender, Cirrious.CrossCore.Core.MvxValueEventArgs<Intent> e)
		{
			Mvx.TaggedTrace("AppsService", "OTAStatusReceiver_Receive {0}", e.Value.Action);
            if (e.Value.Action == ACTION_OTA_STATUS)
            {
                // The original intent is forwarded unchanged, so its "status" extra reaches
                // AppsBridgeService.Broadcast_Receive.
                LocalBroadcastManager.GetInstance(this).SendBroadcast(e.Value);
            }
		}
	}

    public class AppsServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private IAppsServiceConsumer _consumer;

        public AppsServiceConnection(IAppsServiceConsumer consumer)
        {
            _consumer = consumer;
        }

        public void OnServiceConnected(ComponentName name, IBinder binder)
        {
            Mvx.TaggedTrace("AppsServiceConnection", "OnServiceConnected {0}:{1}", name, binder);
            // The cast only succeeds for the local AppsServiceBinder returned by
            // AppsService.OnBind; any other binder is ignored.
            AppsServiceBinder appsServiceBinder = binder as AppsServiceBinder;
            if(_consumer != null && appsServiceBinder != null)
            {
                _consumer.SetAppsService(appsServiceBinder.GetAppsService());
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            _consumer.SetAppsService(null);
        }
    }

    public class AppsServiceBinder : Android.OS.Binder
    {
        private readonly AppsService _service;

        public AppsServiceBinder(AppsService service)
        {
            _service = service;
        }

        public AppsService GetAppsService()
        {
            return _service;
        }
    }

    public class AppsBridgeService : PhxDroidAppService, IAppsServiceConsumer
    {
        private const string DEFAULT_OTA_INTENT_STATUS_CHECK = "foxtelnow.box.setup.OTA_SW";
        private const string STATUS_SW_MANDATORY = "SW_MANDATORY_DOWNLOAD_COMPLETE";
		private const string STATUS_FW_MANDATORY = "FW_MANDATORY_DOWNLOAD_COMPLETE";
		private const string STATUS_SW_COMPLETE = "SW_DOWNLOAD_COMPLETE";
		private const string STATUS_FW_COMPLETE = "FW_DOWNLOAD_COMPLETE";
		private const string ACTION_FW_APPLY = "foxtelnow.box.setup.OTA_FW_APPLY";
		private const string ACTION_SW_APPLY = "foxtelnow.box.setup.OTA_SW_APPLY";
		private AppsService _appsService;
		private readonly EventSourceBroadcastReceiver _appReceiver;
		private readonly EventSourceBroadcastReceiver _otaReceiver;
		/// <summary>
		/// Pending statuses hold OTA notifications that arrived while the app was not started;
		/// WillResumeApplication stores them and resets them to null.
		/// </summary>
		private string _pendingFWOTAStatus;
		private string _pendingSWOTAStatus;
		private bool _started;
		/// <summary>
		/// Set when an OTA status arrives while not started; OnApplicationResumeAsync uses it to
		/// decide whether to process settings after its delay.
		/// </summary>
		private bool _backgroundNotification;
		private IAppCopySetter _copySetter;
        private IApplicationSettings _settings;
        private IApplicationSettings Settings
        {
            get
            {
                if(_settings == null)
                {
                    _settings = Mvx.Resolve<IApplicationSettings>();
				}
                return _settings;
            }
        }
		/// <summary>
		/// Serializes ProcessSettingsUpdateStatus, so at most one update prompt flow, including its
		/// trailing delay, runs at a time.
		/// </summary>
		private AsyncLock _processLock = new AsyncLock();

        public AppsBridgeService()
        {
            Context context = Android.App.Application.Context;
            // The constructor starts AppsService and registers both local receivers, so broadcasts
            // are bridged from the moment this object exists.
            context.StartService(new Intent(context, typeof(AppsService)));

            _appReceiver = new EventSourceBroadcastReceiver();
            _appReceiver.Receive += Broadcast_Receive;
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(_appReceiver, new IntentFilter(AppsService.ACTION_APP_LIST_INVALIDATED));

            _otaReceiver = new EventSourceBroadcastReceiver();
            _otaReceiver.Receive += Broadcast_Receive;
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(_otaReceiver, new IntentFilter(AppsService.ACTION_OTA_STATUS));
        }

        private void Broadcast_Receive(object sender, Cirrious.CrossCore.Core.MvxValueEventArgs<Intent> e)
        {
            if(e.Value.Action == AppsService.ACTION_APP_LIST_INVALIDATED)
            {
                System.Console.WriteLine("LaunchItemsManager.APP_LIST_INVALIDATED");
                Mvx.Resolve<IMvxMessenger>().Publish(new CarouselChangeMessage(this, CarouselViewModel.CarouselType.EnhancedTvApps));
            }
            else if(e.Value.Action == AppsService.ACTION_OTA_STATUS)
            {
				string status = e.Value.GetStringExtra("status");
                // While started, the status is stored and processed on a background task. Each
                // branch replaces only its own half of the pair and keeps the other stored value,
                // and an unrecognised status still triggers processing of what is already stored.
                if (_started)
                {
                    Task.Run(async () =>
                    {
                        if (status == STATUS_SW_MANDATORY || status == STATUS_SW_COMPLETE)
                        {
                            await PersistUpdateStatus(Settings.FWUpdateStatus, status);

                        }
                        else if (status == STATUS_FW_MANDATORY || status == STATUS_FW_COMPLETE)
                        {
                            await PersistUpdateStatus(status, Settings.SWUpdateStatus);

                        }
                        await ProcessSettingsUpdateStatus();
                    });
                }

                else
                {
                    _backgroundNotification = true;

                    if (status == STATUS_SW_MANDATORY || status == STATUS_SW_COMPLETE)
                    {
                        // A pending mandatory status is never overwritten by a later non-mandatory
                        // one. For example, SW_MANDATORY_DOWNLOAD_COMPLETE followed by
                        // SW_DOWNLOAD_COMPLETE leaves the mandatory value pending.
                        if (_pendingSWOTAStatus != STATUS_SW_MANDATORY)
                        {
                            _pendingSWOTAStatus = status;
                        }
                    }
                    else if (status == STATUS_FW_MANDATORY || status == STATUS_FW_COMPLETE)
                    {
                        if (_pendingFWOTAStatus != STATUS_FW_MANDATORY)
                        {
                            _pendingFWOTAStatus = status;
                        }
                    }
                }
			}
        }

        public void SetAppsService(AppsService service)
        {
            _appsService = service;
        }
        
        public override async Task WillResumeApplication()
        {
            // If nothing arrived in the background, settings are left untouched.
            if(string.IsNullOrEmpty(_pendingFWOTAStatus) && string.IsNullOrEmpty(_pendingSWOTAStatus))
            {
                return;
            }

            // A missing half is filled from the stored setting, so persisting the pair does not
            // erase the other kind of update.
            if (string.IsNullOrEmpty(_pendingFWOTAStatus))
            {
                _pendingFWOTAStatus = Settings.FWUpdateStatus;
            }

            if (string.IsNullOrEmpty(_pendingSWOTAStatus))
            {
                _pendingSWOTAStatus = Settings.SWUpdateStatus;
            }

            await PersistUpdateStatus(_pendingFWOTAStatus, _pendingSWOTAStatus);
            _pendingFWOTAStatus = null;
            _pendingSWOTAStatus = null;
		}

        /// <summary>
        /// Unless force is set, a stored mandatory value wins over the incoming one. For example,
        /// stored FW_MANDATORY_DOWNLOAD_COMPLETE with incoming FW_DOWNLOAD_COMPLETE keeps the
        /// mandatory value. Settings are written and persisted only if either value actually
        /// changes.
        /// </summary>
        private async Task PersistUpdateStatus(string fwUpdateStatus, string swUpdateStatus, bool force = false)
        {
			if (!force && Settings.FWUpdateStatus == STATUS_FW_MANDATORY)
			{
                fwUpdateStatus = Settings.FWUpdateStatus;
			}

			if (!force && Settings.SWUpdateStatus == STATUS_SW_MANDATORY)
			{
				swUpdateStatus = Settings.SWUpdateStatus;
			}


			if (Settings.FWUpdateStatus != fwUpdateStatus || Settings.SWUpdateStatus != swUpdateStatus)
            {
				Settings.SWUpdateStatus = swUpdateStatus;
				Settings.FWUpdateStatus = fwUpdateStatus;

                await Settings.PersistAsync();
            }
        }

        /// <summary>
        /// Forced so mandatory values can be cleared. A firmware update clears both statuses; a
        /// software update clears only the software status and keeps the firmware one.
        /// </summary>
        private async Task ClearUpdateStatus(bool firmware)
        {
            if (firmware)
            {
				await PersistUpdateStatus("", "", true);
            }
            else
            {
				await PersistUpdateStatus(Settings.FWUpdateStatus, "", true);
            }
        }

		public override async Task OnApplicationStartAsync()
		{
			Mvx.Trace("AppsBridgeService OnApplicationStartAsync");
            _started = true;
        }

        public override async Task OnApplicationResumeAsync()
        {
			Mvx.Trace("AppsBridgeService OnApplicationResumeAsync");
			_started = true;

            // ensure any pending stuff is piped through
            Task.Run(async () => 
                        {
                            await Task.Delay(15000);
                            if(_started && _backgroundNotification)
                            {
                                _backgroundNotification = false;
                                ProcessSettingsUpdateStatus();
                            }
                        });
        }

        public override async Task OnApplicationPauseAsync()
		{
			Mvx.Trace("AppsBridgeService OnApplicationPauseAsync");
			_started = false;
		}

		public override async Task OnApplicationStopAsync()
        {
            _started = false;
        }

        public override void CheckForUpdates(string upgradeUrl)
        {
            // A null or empty argument falls back to the default check action. The value is used
            // as an intent action and sent as a global broadcast.
            if(string.IsNullOrEmpty(upgradeUrl))
            {
                upgradeUrl = DEFAULT_OTA_INTENT_STATUS_CHECK;
            }
            Intent intent = new Intent(upgradeUrl);
            Android.App.Application.Context.SendBroadcast(intent);
        }

        /// <summary>
        /// With mandatoryOnly, processing runs only when a mandatory status is stored, so an
        /// optional prompt does not appear in that mode.
        /// </summary>
        public override async Task ProcessUpdateStatus(bool mandatoryOnly)
        {
            if(mandatoryOnly)
            {
                if (Settings.FWUpdateStatus == STATUS_FW_MANDATORY ||
                    Settings.SWUpdateStatus == STATUS_SW_MANDATORY)
                {
                    await ProcessSettingsUpdateStatus();
                }
            }
            else
            {
                await ProcessSettingsUpdateStatus();
            }
        }

        private async Task ProcessSettingsUpdateStatus()
        {
            // Only one status is handled per call, in this order: firmware mandatory, software
            // mandatory, any firmware status, then any software status. For example,
            // FW_DOWNLOAD_COMPLETE with SW_MANDATORY_DOWNLOAD_COMPLETE prompts for the software
            // update first.
            using (var l = await _processLock.LockAsync())
            {
                string fwUpdate = Settings.FWUpdateStatus;
                string swUpdate = Settings.SWUpdateStatus;

                // prioritise firmware updates first
                if (fwUpdate == STATUS_FW_MANDATORY)
                {
                    await ProcessOTAStatus(fwUpdate);
                }
                else if (swUpdate == STATUS_SW_MANDATORY)
                {
                    await ProcessOTAStatus(swUpdate);
                }
                else if (!string.IsNullOrEmpty(fwUpdate))
                {
                    await ProcessOTAStatus(fwUpdate);
                }
                else if (!string.IsNullOrEmpty(swUpdate))
                {
                    await ProcessOTAStatus(swUpdate);
                }
            }
        }

        private async Task ProcessOTAStatus(string status)
		{
            // Copy keys are registered once, on first use; the refresh runs on every call, so
            // prompt text reflects current copy.
            if (_copySetter == null)
			{
				_copySetter = Mvx.Resolve<IAppCopySetter>();
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_SW_UPDATE_TITLE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_FW_UPDATE_TITLE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_SW_MANDATORY_UPDATE_MESSAGE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_FW_MANDATORY_UPDATE_MESSAGE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_SW_UPDATE_MESSAGE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_FW_UPDATE_MESSAGE);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UPDATE_OK);
				_copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UPDATE_LATER);
			}
            await _copySetter.RefreshCopyAsync();

			// Status strings other than the four known values show no prompt.
			if (status == STATUS_SW_MANDATORY || status == STATUS_FW_MANDATORY)
			{
				await RunMandatoryOTAUpdate(status == STATUS_FW_MANDATORY);
			}
			else if (status == STATUS_SW_COMPLETE || status == STATUS_FW_COMPLETE)
			{
				await RunOptionalOTAUpdate(status == STATUS_FW_COMPLETE);
			}
		}

		private async Task RunMandatoryOTAUpdate(bool firmware)
		{
			string title = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_TITLE : ZenvimexAppCopy.COPY_SW_UPDATE_TITLE;
			string message = firmware ? ZenvimexAppCopy.COPY_FW_MANDATORY_UPDATE_MESSAGE : ZenvimexAppCopy.COPY_SW_MANDATORY_UPDATE_MESSAGE;

			IPromptFlowWorker worker = Mvx.Resolve<IPromptFlowWorker>();
			worker = worker.WithOptionList(new List<IPromptOption>() {
				new PromptOption() {
					Index = 0,
					Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_OK).StringValue,
					Style = PromptStyle.Alert
				}
			}).WithTitle(_copySetter.GetCopy(title)).WithMessage(_copySetter.GetCopy(message)).WithPreventClose(true) as IPromptFlowWorker;

			await worker.ExecuteAsync();
			SendOTABroadcastIntentUpdate(firmware);
			await ClearUpdateStatus(firmware);
            // The delay runs while _processLock is held, so any other queued processing waits 20
            // seconds after the apply broadcast and navigation.
            await Task.Delay(20000);
		}

		private async Task RunOptionalOTAUpdate(bool firmware)
		{
			string title = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_TITLE : ZenvimexAppCopy.COPY_SW_UPDATE_TITLE;
            string message = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_MESSAGE : ZenvimexAppCopy.COPY_SW_UPDATE_MESSAGE;

            IPromptFlowWorker worker = Mvx.Resolve<IPromptFlowWorker>();
			worker = worker.WithOptionList(new List<IPromptOption>() {
				new PromptOption() {
					Index = 0,
					Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_OK).StringValue,
					Style = PromptStyle.Negative
				}, 
				new PromptOption() {
					Index = 1,
					Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_LATER).StringValue,
					Style = PromptStyle.Alert
				}
			}).WithTitle(_copySetter.GetCopy(title)).WithMessage(_copySetter.GetCopy(message)) as IPromptFlowWorker;

            var result = await worker.ExecuteAsync();
            // Only the first option (index 0) applies the update. Choosing the later option leaves
            // the stored status in place, so a later processing call prompts again.
            if (result.Success && worker.SelectedOption.Index == 0)
            {
				SendOTABroadcastIntentUpdate(firmware);
				await ClearUpdateStatus(firmware);
				await Task.Delay(20000);
			}
		}

		private void SendOTABroadcastIntentUpdate(bool firmware)
		{
			// The apply action is sent as a global broadcast, then navigation moves to the
			// "installing" screen.
			Intent intent = new Intent(firmware ? ACTION_FW_APPLY : ACTION_SW_APPLY);
			Android.App.Application.Context.SendBroadcast(intent);
			Mvx.Resolve<INavigationService>().NavigateTo("installing");
		}
    }
}
