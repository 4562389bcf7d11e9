/*
 * Backs a TV scan settings screen. The constructor starts a background task that registers four
 * copy ids with the copy setter, applies them, and routes each returned text to its property by
 * Id. The same task then sets ShowManageChannels from whether any terrestrial channels exist. The
 * scan command runs the TV scan flow and then recomputes that flag. The manage-channels command
 * navigates to the "manage_tv_channels" route. Every setter passes its backing field and a
 * property expression to SetProperty.
 */
using Phoenix.Core;
using Zenvimex.Play.Core;
using System;
using System.Collections.Generic;

namespace Zenvimex.Core
{
    /// <summary>
    /// Tv Scan Settings View Model.
    /// </summary>
    public class TVScanSettingsViewModel : PhxViewModel
    {
        private IFormattedText _message;
        public IFormattedText Message
        {
            get { return _message; }
            set
            {
                this.SetProperty(ref _message, value, () => Message);
            }
        }

        private IFormattedText _scanCommandTitle;
        public IFormattedText ScanCommandTitle
        {
            get { return _scanCommandTitle; }
            set
            {
                this.SetProperty(ref _scanCommandTitle, value, () => ScanCommandTitle);
            }
        }

        /// <summary>
        /// Built on the first read and cached, so every later read returns the same command
        /// instance bound to ScanCommandExecute.
        /// </summary>
        private MvvmCross.Core.ViewModels.MvxCommand _scanCommand;
        public MvvmCross.Core.ViewModels.MvxCommand ScanCommand
        {
            get
            {
                if (_scanCommand == null)
                {
                    _scanCommand = new MvvmCross.Core.ViewModels.MvxCommand(ScanCommandExecute);
                }
                return _scanCommand;
            }
        }


        private IFormattedText _manageChannelsMessage;
        public IFormattedText ManageChannelsMessage
        {
            get { return _manageChannelsMessage; }
            set
            {
                this.SetProperty(ref _manageChannelsMessage, value, () => ManageChannelsMessage);
            }
        }

        private IFormattedText _manageChannelsCommandTitle;
        public IFormattedText ManageChannelsCommandTitle
        {
            get { return _manageChannelsCommandTitle; }
            set
            {
                this.SetProperty(ref _manageChannelsCommandTitle, value, () => ManageChannelsCommandTitle);
            }
        }

        private MvvmCross.Core.ViewModels.MvxCommand _manageChannelsCommand;
        public MvvmCross.Core.ViewModels.MvxCommand ManageChannelsCommand
        {
            get
            {
                if (_manageChannelsCommand == null)
                {
                    _manageChannelsCommand = new MvvmCross.Core.ViewModels.MvxCommand(ManageChannelsCommandExecute);
                }
                return _manageChannelsCommand;
            }
        }

        /// <summary>
        /// Becomes true only when GetTerrestrialChannels returns at least one entry; it is computed
        /// in the constructor task and again after each scan.
        /// </summary>
        private bool _showManageChannels;
        public bool ShowManageChannels
        {
            get { return _showManageChannels; }
            set
            {
                this.SetProperty(ref _showManageChannels, value, () => ShowManageChannels);
            }
        }
        private readonly IAppCopySetter _copySetter;
        private readonly IFlowFactory _flowFactory;
        private readonly ITVScanService _tvscanService;

        /// <summary>
        /// The services are stored before the background task starts because that task reads
        /// _copySetter and _tvscanService.
        /// </summary>
        public TVScanSettingsViewModel(IAppCopySetter copySetter, IFlowFactory flowFactory, ITVScanService tvscanService)
        {
            _copySetter = copySetter;
            _flowFactory = flowFactory;
            _tvscanService = tvscanService;

            PhxTask.RunOnBackground(() =>
            {
                // All four ids are registered before ApplyAsync is called in the same task, so the
                // apply call covers each text this screen shows.
                _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SETTINGS_MESSAGE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SETTINGS_SCAN_ACTION_TITLE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SETTINGS_MANAGE_CHANNELS_MESSAGE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SETTINGS_MANAGE_CHANNELS_ACTION_TITLE);

                _copySetter.ApplyAsync((List<IFormattedText> formattedItems) =>
                    {
                        // Items are matched by Id only: an item with an unrecognised Id is
                        // ignored, and if one Id appears twice the later item overwrites the
                        // earlier one.
                        foreach (var item in formattedItems)
                        {
                            if (item.Id == ZenvimexAppCopy.TV_SCAN_SETTINGS_MESSAGE)
                            {
                                Message = item;
                            }
                            else if (item.Id == ZenvimexAppCopy.TV_SCAN_SETTINGS_SCAN_ACTION_TITLE)
                            {
                                ScanCommandTitle = item;
                            }
                            else if (item.Id == ZenvimexAppCopy.TV_SCAN_SETTINGS_MANAGE_CHANNELS_MESSAGE)
                            {
                                ManageChannelsMessage = item;
                            }
                            else if (item.Id == ZenvimexAppCopy.TV_SCAN_SETTINGS_MANAGE_CHANNELS_ACTION_TITLE)
                            {
                                ManageChannelsCommandTitle = item;
                            }
                        }
                    });

                // ApplyAsync is not awaited, so this check may run before the texts arrive. For
                // example, 3 channels give Count 3 > 0, which is true, while an empty list gives
                // false and keeps the manage-channels section hidden.
                ShowManageChannels = _tvscanService.GetTerrestrialChannels().Count > 0;
            });
        }

        private void ScanCommandExecute()
        {
            PhxTask.RunOnBackground(async () => 
                {
                    // The await makes the channel check below wait until the auto scan flow has
                    // finished. A scan that finds channels therefore turns ShowManageChannels on.
                    await _flowFactory.ResolveFlowWorker<ITVScanFlowWorker>().WithAutoScan(true).ExecuteAsync();
                    ShowManageChannels = _tvscanService.GetTerrestrialChannels().Count > 0;
                });
        }
        private void ManageChannelsCommandExecute()
        {
            // The cast gives the null a type, so the call binds to the overload taking
            // IPhxNavigationContext; the returned task is not awaited.
            NavigationService.NavigateToAsync("manage_tv_channels", (IPhxNavigationContext)null);
        }
    }
}
