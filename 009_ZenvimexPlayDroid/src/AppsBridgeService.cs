/*
 * Connects the Android apps service to the shared app layer. It starts AppsService and listens on
 * the local broadcast manager for two things: app-list invalidations, which it republishes as a
 * catalog reload message, and OTA status intents, which it turns into update prompts. OTA statuses
 * are kept in IApplicationSettings as one firmware value and one software value. While the app is
 * started, a status is persisted and processed at once; while it is not, the status is queued in
 * the pending fields and written by WillResumeApplication. ProcessSettingsUpdateStatus takes one
 * stored status under an async lock and shows a mandatory or optional prompt; accepting sends an
 * apply broadcast, shows the installing screen and clears the stored status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.Content;
using Android.Content;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core.Carousels;
using MvvmCross.Platform.Core;
using Android.App;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class AppsBridgeService : PhxDroidAppService, IAppsServiceConsumer
    {
        /// <summary>
        /// Broadcast action that CheckForUpdates sends when the caller passes a null or empty URL.
        /// </summary>
        private const string DEFAULT_OTA_INTENT_STATUS_CHECK = "dormeren.box.setup.OTA_SW";
        /// <summary>
        /// Values of the "status" extra on an OTA status intent; wherever a status is stored or
        /// queued, a mandatory value outranks the matching complete value.
        /// </summary>
        private const string STATUS_SW_MANDATORY = "SW_MANDATORY_DOWNLOAD_COMPLETE";
        private const string STATUS_FW_MANDATORY = "FW_MANDATORY_DOWNLOAD_COMPLETE";
        private const string STATUS_SW_COMPLETE = "SW_DOWNLOAD_COMPLETE";
        private const string STATUS_FW_COMPLETE = "FW_DOWNLOAD_COMPLETE";
        /// <summary>
        /// Actions broadcast to apply a downloaded firmware or software update once the user
        /// accepts a prompt.
        /// </summary>
        private const string ACTION_FW_APPLY = "dormeren.box.setup.OTA_FW_APPLY";
        private const string ACTION_SW_APPLY = "dormeren.box.setup.OTA_SW_APPLY";

        /// <summary>
        /// Set through SetAppsService, which AppsServiceConnection calls with the bound service, or
        /// with null on disconnect.
        /// </summary>
        private AppsService _appsService;

        /// <summary>
        /// Both receivers feed Broadcast_Receive, which tells the two intents apart by their
        /// action.
        /// </summary>
        private readonly EventSourceBroadcastReceiver _appReceiver;
        private readonly EventSourceBroadcastReceiver _otaReceiver;

        /// <summary>
        /// Statuses that arrived while the app was not started, held until WillResumeApplication
        /// persists them; null when nothing is queued.
        /// </summary>
        private string _pendingFWOTAStatus;
        private string _pendingSWOTAStatus;

        /// <summary>
        /// True between start or resume and the next pause or stop; decides whether an OTA status
        /// is processed at once or queued.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Set when an OTA status arrives while the app is not started, so the delayed check after
        /// resume knows a prompt may be due.
        /// </summary>
        private bool _backgroundNotification;
        private IAppCopySetter _copySetter;
        private IApplicationSettings _settings;
        /// <summary>
        /// Resolved from the container on first access and cached afterwards.
        /// </summary>
        private IApplicationSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = Mvx.Resolve<IApplicationSettings>();
                }
                return _settings;
            }
        }
        /// <summary>
        /// Serialises ProcessSettingsUpdateStatus, so receiver tasks and the post-resume timer
        /// cannot show two update prompts at once.
        /// </summary>
        private AsyncLock _processLock = new AsyncLock();

        public AppsBridgeService()
        {
            var context = Application.Context;

            // Starts AppsService, which re-sends package changes and OTA status intents over the
            // local broadcast manager.
            context.StartService(new Intent(context, typeof(AppsService)));

            _appReceiver = new EventSourceBroadcastReceiver();
            _appReceiver.Receive += Broadcast_Receive;

            //Use the BroadcastMarnager to listen for the upated apps event
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(_appReceiver, new IntentFilter(AppsService.ACTION_APP_LIST_INVALIDATED));

            _otaReceiver = new EventSourceBroadcastReceiver();
            _otaReceiver.Receive += Broadcast_Receive;
            // Matches the OTA status intents that AppsService receives system-wide and re-sends
            // locally under the same action.
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(_otaReceiver, new IntentFilter(AppsService.ACTION_OTA_STATUS));
        }

        private void Broadcast_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
            if (e.Value.Action == AppsService.ACTION_APP_LIST_INVALIDATED)
            {
                Mvx.Resolve<IMvxMessenger>().Publish(new PhxCatalogChangeMessage(this, PhxCatalogType.Apps, PhxCatalogChangeReason.Reload));
            }
            else if (e.Value.Action == AppsService.ACTION_OTA_STATUS)
            {
                var status = e.Value.GetStringExtra("status");

                if (_started)
                {
                    // Runs off the receiver callback. The incoming status replaces only its own
                    // half, software or firmware, and the other half is taken from the stored
                    // settings before the stored statuses are processed.
                    Task.Run(async () =>
                    {
                        //If we are running manual process, lets persist them
                        if (status == STATUS_SW_MANDATORY || status == STATUS_SW_COMPLETE)
                        {
                            await PersistUpdateStatus(Settings.FWUpdateStatus, status);
                        }
                        else if (status == STATUS_FW_MANDATORY || status == STATUS_FW_COMPLETE)
                        {
                            await PersistUpdateStatus(status, Settings.SWUpdateStatus);
                        }

                        //Now process the out
                        await ProcessSettingsUpdateStatus();
                    });
                }
                else
                {
                    // Also set for an unrecognised status, which is then not queued.
                    _backgroundNotification = true;

                    //Queue them for when the app resumes
                    if (status == STATUS_SW_MANDATORY || status == STATUS_SW_COMPLETE)
                    {
                        // A queued mandatory status is never replaced by a complete one, e.g.
                        // SW_MANDATORY_DOWNLOAD_COMPLETE followed by SW_DOWNLOAD_COMPLETE leaves
                        // the mandatory value pending.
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

        public async override Task WillResumeApplication()
        {
            // Does nothing when nothing is queued. The missing half is filled from settings so the
            // persist does not blank it, e.g. a queued firmware status alone keeps the stored
            // software status.
            if (!string.IsNullOrEmpty(_pendingFWOTAStatus) || !string.IsNullOrEmpty(_pendingSWOTAStatus))
            {
                if (string.IsNullOrEmpty(_pendingFWOTAStatus))
                {
                    _pendingFWOTAStatus = Settings.FWUpdateStatus;
                }

                if (string.IsNullOrEmpty(_pendingSWOTAStatus))
                {
                    _pendingSWOTAStatus = Settings.SWUpdateStatus;
                }

                // A stored mandatory value still wins inside PersistUpdateStatus, so a queued
                // complete status cannot overwrite it.
                await PersistUpdateStatus(_pendingFWOTAStatus, _pendingSWOTAStatus);

                _pendingFWOTAStatus = null;
                _pendingSWOTAStatus = null;
            }
        }

        /// <summary>
        /// Writes both statuses and persists them, but only when either differs from the stored
        /// value. Unless force is set, a stored mandatory status is kept whatever is passed: a
        /// stored FW_MANDATORY_DOWNLOAD_COMPLETE with an incoming FW_DOWNLOAD_COMPLETE stays
        /// mandatory. Only ClearUpdateStatus forces.
        /// </summary>
        private async Task PersistUpdateStatus(string fwUpdateStatus, string swUpdateStatus, bool force = false)
        {
            //Keep mandatory updates around until install is approved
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
        /// Forces past the mandatory rule. Clearing firmware empties both the firmware and the
        /// software status; clearing software keeps the firmware status and empties only software.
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

        public async override Task OnApplicationStartAsync()
        {
            _started = true;
        }

        public async override Task OnApplicationResumeAsync()
        {
            _started = true;

            // Fire and forget. If the app pauses again within the 15 seconds, _started is false
            // and nothing is processed; otherwise the flag is reset and the stored statuses are
            // handled.
            Task.Run(async () =>
            {
                //Wait for a bit for any update status to be dispatched
                await Task.Delay(15000);

                //If we are still running return
                if (_started && _backgroundNotification)
                {
                    _backgroundNotification = false;
                    ProcessSettingsUpdateStatus();
                }
            });
        }

        public async override Task OnApplicationPauseAsync()
        {
            _started = false;
        }

        public async override Task OnApplicationStopAsync()
        {
            _started = false;
        }

        /// <summary>
        /// Sends a system-wide broadcast whose action is the given string.
        /// </summary>
        public override void CheckForUpdates(string upgradeUrl)
        {
            if (string.IsNullOrEmpty(upgradeUrl))
            {
                upgradeUrl = DEFAULT_OTA_INTENT_STATUS_CHECK;
            }

            var intent = new Intent(upgradeUrl);
            Application.Context.SendBroadcast(intent);
        }

        /// <summary>
        /// For example, a stored FW_DOWNLOAD_COMPLETE with an empty software status shows nothing
        /// when mandatoryOnly is true, but shows the optional prompt when it is false.
        /// </summary>
        public async override Task ProcessUpdateStatus(bool mandatoryOnly)
        {
            //Only process the update status for mandatory updates, in case there is an optional update which the user has ignored.
            if (mandatoryOnly)
            {
                if (Settings.FWUpdateStatus == STATUS_FW_MANDATORY || Settings.SWUpdateStatus == STATUS_SW_MANDATORY)
                {
                    await ProcessSettingsUpdateStatus();
                }
            }
            else
            {
                await ProcessSettingsUpdateStatus();
            }
        }

        /// <summary>
        /// Handles one status per call, in this order: firmware mandatory, software mandatory, any
        /// firmware, any software. Both empty means no prompt, and a status still stored after its
        /// prompt is shown again on a later call.
        /// </summary>
        private async Task ProcessSettingsUpdateStatus()
        {
            using (await _processLock.LockAsync())
            {
                var fwUpdateStatus = Settings.FWUpdateStatus;
                var swUpdateStatus = Settings.SWUpdateStatus;

                if (fwUpdateStatus == STATUS_FW_MANDATORY)
                {
                    await ProcessOTAStatus(fwUpdateStatus);
                }
                else if (swUpdateStatus == STATUS_SW_MANDATORY)
                {
                    await ProcessOTAStatus(swUpdateStatus);
                }
                else if (!string.IsNullOrEmpty(fwUpdateStatus))
                {
                    await ProcessOTAStatus(fwUpdateStatus);
                }
                else if (!string.IsNullOrEmpty(swUpdateStatus))
                {
                    await ProcessOTAStatus(swUpdateStatus);
                }
            }
        }

        /// <summary>
        /// The copy setter is resolved and the eight prompt copy keys registered only on the first
        /// call, while the copy is refreshed on every call. A status other than the four known
        /// values refreshes the copy and then does nothing.
        /// </summary>
        private async Task ProcessOTAStatus(string status)
        {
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

            if (status == STATUS_SW_MANDATORY || status == STATUS_FW_MANDATORY)
            {
                await RunMandatoryOTAUpdate(status == STATUS_FW_MANDATORY);
            }
            else if (status == STATUS_SW_COMPLETE || status == STATUS_FW_COMPLETE)
            {
                await RunOptionalOTAUpdate(status == STATUS_FW_COMPLETE);
            }
        }

        /// <summary>
        /// Shows a single-button prompt that cannot be closed. Whatever ExecuteAsync returns, the
        /// apply broadcast is sent with the prompt's view model, so that view is closed after the
        /// installing timeout, and the status is then cleared.
        /// </summary>
        private async Task RunMandatoryOTAUpdate(bool firmware)
        {            
            var titleCopyKey = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_TITLE : ZenvimexAppCopy.COPY_SW_UPDATE_TITLE;
            var messageCopyKey = firmware ? ZenvimexAppCopy.COPY_FW_MANDATORY_UPDATE_MESSAGE : ZenvimexAppCopy.COPY_SW_MANDATORY_UPDATE_MESSAGE;

            var dialogWorker = Mvx.Resolve<IPromptFlowWorker>();

            var optionList = new List<IPromptOption>();
            optionList.Add(new PromptOption()
            {
                Index = 0,
                Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_OK).StringValue,
                Style = PromptStyle.Normal
            });

            var worker = dialogWorker.WithOptionList(optionList)
                                     .WithTitle(_copySetter.GetCopy(titleCopyKey))
                                     .WithMessage(_copySetter.GetCopy(messageCopyKey))
                                     .WithPreventClose(true) as IPromptFlowWorker;

            var result = await worker.ExecuteAsync();

            SendOTABroadcastIntentUpdate(firmware, worker.ViewModel);

            await ClearUpdateStatus(firmware);
        }


        /// <summary>
        /// Offers accept, styled as recommended, and later. Only a successful result with index 0
        /// applies and clears; choosing later leaves the status stored, so later non-mandatory
        /// processing prompts again.
        /// </summary>
        private async Task RunOptionalOTAUpdate(bool firmware)
        {
            var titleCopyKey = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_TITLE : ZenvimexAppCopy.COPY_SW_UPDATE_TITLE;
            var messageCopyKey = firmware ? ZenvimexAppCopy.COPY_FW_UPDATE_MESSAGE : ZenvimexAppCopy.COPY_SW_UPDATE_MESSAGE;

            var dialogWorker = Mvx.Resolve<IPromptFlowWorker>();

            var optionList = new List<IPromptOption>();
            optionList.Add(new PromptOption()
            {
                Index = 0,
                Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_OK).StringValue,
                Style = PromptStyle.Recommended
            });
            optionList.Add(new PromptOption()
            {
                Index = 1,
                Prompt = _copySetter.GetCopy(ZenvimexAppCopy.COPY_UPDATE_LATER).StringValue,
                Style = PromptStyle.Normal
            });

            var worker = dialogWorker.WithOptionList(optionList)
                                     .WithTitle(_copySetter.GetCopy(titleCopyKey))
                                     .WithMessage(_copySetter.GetCopy(messageCopyKey)) as IPromptFlowWorker;

            var result = await worker.ExecuteAsync();
            if (result.Success && worker.SelectedOption.Index == 0)            
            {
                SendOTABroadcastIntentUpdate(firmware, null);
                await ClearUpdateStatus(firmware);                
            }
        }

        /// <summary>
        /// Broadcasts the apply action, then navigates to the installing screen in the background.
        /// If that yields a LoadingViewModel, it waits the setup bundle's install timeout, cancels
        /// the loading screen and closes the prompt view when one was passed; optional updates pass
        /// null.
        /// </summary>
        private void SendOTABroadcastIntentUpdate(bool firmware, IPhxViewModel promptVM)
        {
            var intent = new Intent(firmware ? ACTION_FW_APPLY : ACTION_SW_APPLY);
            Application.Context.SendBroadcast(intent);


            Task.Run(async () =>
            {
                var navigationService = Mvx.Resolve<IPhxNavigationService>();
                var vm = await navigationService.NavigateToAsync("installing");
                var loadingVM = vm as LoadingViewModel;
                if (loadingVM != null)
                {
                    var apiService = Mvx.Resolve<IZenvimexAPIService>();
                    var setupBundle = await apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
                    // The installing screen is kept for the timeout from the setup bundle; this
                    // assumes the fetch returns an IZenvimexSetupBundle, otherwise the access
                    // throws.
                    await Task.Delay(setupBundle.OTAInstallTimeoutMS);
                    await loadingVM.Cancel();

                    if (promptVM != null)
                    {
                        //If this was a mandatory notification, close the notification dialog
                        await navigationService.NavigateCloseAsync(promptVM, false, false);
                    }
                }
            });
        }
    }
}
