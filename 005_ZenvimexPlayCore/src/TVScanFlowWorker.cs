/*
 * Runs the TV channel scan. It loads display copy, asks the user to confirm unless auto scan is
 * set, then opens the scan view and loops. Each pass asks for a postcode, whose validator fetches
 * the free-to-air live TV bundle on a background task and returns channel numbers, ids and region
 * as JSON. The channel numbers start the scan. On success the ids, postcode and region are
 * persisted, change subscribers are notified and EPG is published; either outcome then offers a
 * rescan. Call WithAutoScan before ExecuteAsync, which returns the same "tvscan" receipt whatever
 * the user chose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Phoenix.Core;
using Zenvimex.Core;
using Newtonsoft.Json;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Play.Core
{
    public class TVScanFlowWorker : BaseFlowWorker, ITVScanFlowWorker
    {
        private readonly IFlowFactory _flowFactory;
        private readonly IPhxNavigationService _navigationService;
        private readonly ITVScanService _tvscanService;
        private readonly IAppCopySetter _copySetter;
        private readonly IZenvimexAPIService _apiService;
        /// <summary>
        /// These settings hold the last scan's channel list, postcode and region; the stored list
        /// is compared against each new successful scan.
        /// </summary>
        private readonly IZenvimexApplicationSettings _appSettings;
        private readonly IEPGService _epgService;
        private readonly IMvxMessenger _mvxMessenger;


        public TVScanFlowWorker(
            IFlowFactory flowFactory,
            IPhxNavigationService navigationService,
            ITVScanService tvscanService,
            IAppCopySetter copySetter,
            IZenvimexAPIService apiService,
            IApplicationSettings appSettings,
            IEPGService epgService,
            IMvxMessenger mvxMessenger)
        {
            _flowFactory = flowFactory;
            _navigationService = navigationService;
            _tvscanService = tvscanService;
            _apiService = apiService;
            _copySetter = copySetter;
            // The cast assumes the injected settings also implement IZenvimexApplicationSettings;
            // any other implementation throws here at construction.
            _appSettings = (IZenvimexApplicationSettings)appSettings;
            _epgService = epgService;
            _mvxMessenger = mvxMessenger;

        }

        /// <summary>
        /// Defaults to false, so the confirmation prompt is shown unless WithAutoScan(true) was
        /// called first.
        /// </summary>
        private bool _autoScan;

        /// <summary>
        /// Returns this so it can be chained before ExecuteAsync.
        /// </summary>
        public ITVScanFlowWorker WithAutoScan(bool autoScan)
        {
            _autoScan = autoScan;
            return this;
        }

        public async override Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt("tvscan");

            // The keys registered here are the ones GetCopy reads later in this flow, and the
            // refresh is awaited before any of those reads.
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_START_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_START_PROMPT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_START_POSITIVE_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_RESTART_POSITIVE_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_START_NEGATIVE_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_RESTART_NEGATIVE_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SUCCESS_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_SUCCESS_PROMPT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_FAILURE_PROMPT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_FAILURE_PROMPT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_PROMPT);
            _copySetter.RegisterCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_ERROR);

            await _copySetter.RefreshCopyAsync();

            // With auto scan on, no prompt is shown and the scan goes ahead.
            bool confirmScan = _autoScan;

            if (!_autoScan)
            {
                // Index 0 is the accept choice; the check below treats only Index == 0 as
                // confirmation.
                var optionlist = new List<IPromptOption>()
                {
                    new PromptOption()
                    {
                        Index = 0,
                        Prompt = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_START_POSITIVE_PROMPT_TITLE).ToString(),
                        Style = PromptStyle.Accept
                    },
                    new PromptOption()
                    {
                        Index = 1,
                        Prompt = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_START_NEGATIVE_PROMPT_TITLE).ToString(),
                        Style = PromptStyle.Cancel
                    },
                };

                var promptWorker = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                         .WithOptionList(optionlist)
                         .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_START_PROMPT_TITLE))
                         .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_START_PROMPT_MESSAGE))
                         .WithNavigationContext(NavigationContext) as IPromptFlowWorker;

                // A failed or cancelled prompt, or choosing option 1, leaves confirmScan false, so
                // the scan view is never opened.
                confirmScan = (await promptWorker.ExecuteAsync()).Success && promptWorker.SelectedOption.Index == 0;
            }

            // Built once and shared by the success and failure prompts; index 0 always means scan
            // again.
            var restartScanOptionlist = new List<IPromptOption>()
                {
                    new PromptOption()
                    {
                        Index = 0,
                        Prompt = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_RESTART_POSITIVE_PROMPT_TITLE).ToString(),
                        Style = PromptStyle.Accept
                    },
                    new PromptOption()
                    {
                        Index = 1,
                        Prompt = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_RESTART_NEGATIVE_PROMPT_TITLE).ToString(),
                        Style = PromptStyle.Cancel
                    },
                };


            if (confirmScan)
            {
                //  reset view model
                bool retry = true;
                // The scan view is opened once, reused by every retry, and closed only after the
                // loop ends.
                var vm = await _navigationService.NavigateToAsync("tvscan", NavigationContext);
                // Each pass is one postcode entry plus one scan; the loop ends when postcode entry
                // is unsuccessful or the user declines a rescan.
                while (retry)
                {
                    ((PhxFlowViewModel)vm).Reset();
                    // PostcodeInputValidator stores a JSON ScanValidationOutput in its receipt's
                    // Extra; the input worker's receipt Extra is deserialized as that same type
                    // below.
                    var inputWorker = _flowFactory.ResolveFlowWorker<IInputFlowWorker>()
                                                 .WithInputType(InputType.InputIdentifier)
                                                 .WithInputValidator((string postcode) => PostcodeInputValidator(postcode))
                                                 .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_TITLE))
                                                 .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_MESSAGE))
                                                 .WithPrompt(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_PROMPT))
                                                 .WithNavigationContext(NavigationContext) as IInputFlowWorker;

                    var inputWorkerReceipt = await inputWorker.ExecuteAsync();
                    ScanValidationOutput validationOutput;
                    string postcode;
                    if (inputWorkerReceipt.Success)
                    {
                        validationOutput = JsonConvert.DeserializeObject<ScanValidationOutput>(inputWorkerReceipt.Extra);
                        postcode = inputWorker.CapturedInput;
                    }
                    else
                    {
                        // The break skips the scan, so validationOutput is never read unassigned;
                        // the view is still closed after the loop.
                        retry = false;
                        break;
                    }
                    ((TVScanViewModel)vm).StartScan(string.Join(",",validationOutput.LCNs));
                    // The scan was started with the channel numbers joined by commas, e.g. LCNs
                    // ["1","7","10"] give "1,7,10"; this awaits the view model's completion
                    // source, whose Success picks the branch below.
                    var scanReceipt = await ((PhxFlowViewModel)vm).FlowCompletionSource.Task;

                    if (scanReceipt.Success)
                    {
                        
                        //scan success
                        await PersistScanInputData(string.Join(",", validationOutput.ChannelIds), postcode, validationOutput.RegionCode);
                        // Published only after the new scan data has been persisted.
                        _epgService.SafePublishEPG();

                        // After a success the focus starts on option 1 (no rescan), and the
                        // message is filled with the view model's FoundChannels.
                        var promptWorker = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                            .WithOptionList(restartScanOptionlist)
                            .WithFocusOption(1)
                            .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_SUCCESS_PROMPT_TITLE))
                            .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_SUCCESS_PROMPT_MESSAGE, ((TVScanViewModel)vm).FoundChannels))
                            .WithNavigationContext(NavigationContext) as IPromptFlowWorker;

                        var restartScanWorkerReceipt = await promptWorker.ExecuteAsync();

                        // Only a successful prompt with option 0 repeats the loop; any other
                        // outcome ends it.
                        if (restartScanWorkerReceipt.Success && promptWorker.SelectedOption.Index == 0)
                        {
                            retry = true;
                        }
                        else
                        {
                            retry = false;
                        }

                    }
                    else
                    {
                        //scan failure
                        var promptWorker = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                            .WithOptionList(restartScanOptionlist)
                            .WithFocusOption(0)
                            .WithTitle(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_FAILURE_PROMPT_TITLE))
                            .WithMessage(_copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_FAILURE_PROMPT_MESSAGE))
                            .WithNavigationContext(NavigationContext) as IPromptFlowWorker;

                        var restartScanWorkerReceipt = await promptWorker.ExecuteAsync();

                        if (restartScanWorkerReceipt.Success && promptWorker.SelectedOption.Index == 0)
                        {
                            retry = true;
                        }
                        else
                        {
                            retry = false;
                        }
                    }
                }
                // Reached whether the loop ended by break or by declining a rescan.
                await _navigationService.NavigateCloseAsync(vm, false, false, NavigationContext);
            }

            // Awaiting Task.FromResult just yields the receipt created at the start.
            return await Task.FromResult<IFlowReceipt>(receipt);
            
        }

        /// <summary>
        /// Compares the new comma-separated ids with the stored list, saves the new scan values,
        /// clears PreferredLCNList, persists, and publishes a change message when anyone is
        /// subscribed.
        /// </summary>
        private async Task PersistScanInputData(string channelIds, string postcode, string regioncode)
        {


            // With no stored list, the scan counts as a change and no removed channels are
            // reported.
            bool hasChanged = true;
            string[] oldChannelIds = new string[] { };
            if (!string.IsNullOrEmpty(_appSettings.TVScanChannelList))
            {
                var oldids = _appSettings.TVScanChannelList.Split(',');
                var newids = channelIds.Split(',');
                
                // Symmetric difference: old "a,b,c" and new "b,c,d" give union {a,b,c,d} minus
                // intersection {b,c} = {a,d}, so true; the same ids in another order give an empty
                // set, so false.
                hasChanged = oldids.Union(newids).Except(oldids.Intersect(newids)).Any();
                // In the example above this is {a}; ids that were added are not included here.
                var removedIds = oldids.Except(newids);
                if (removedIds.Any())
                {
                    // The setup bundle is fetched only when some ids were removed, to map each
                    // removed Id to its channel's ChannelId.
                    var bundle = (IZenvimexSetupBundle)await _apiService.FetchSetupBundleAsync();
                    // Stays empty when nothing was removed; removed ids with no matching channel
                    // are dropped.
                    oldChannelIds = bundle.ChannelManager.Channels
                        .Where(c => removedIds.Any(id => id.Equals(c.Id)))
                        .Select(c => c.ChannelId)
                        .ToArray();
                }
            }

            _appSettings.TVScanChannelList = channelIds;
            _appSettings.TVScanPostCode = postcode;
            _appSettings.TVScanRegionCode = regioncode;
            // Cleared on every successful scan, whether or not the channel list changed.
            _appSettings.PreferredLCNList = "";
            await _appSettings.PersistAsync();

            
            // The message, with the change flag and removed ChannelIds, is built and sent only
            // when subscribers exist.
            if (_mvxMessenger.HasSubscriptionsFor<ScanChannelChangeMessage>())
            {
                var update = new ScanChannelChangeMessage(this, hasChanged, oldChannelIds);
                _mvxMessenger.Publish(update);
            }
        }

        /// <summary>
        /// Returns the completion source at once; its result is set later from the background task.
        /// </summary>
        private TaskCompletionSource<IFlowReceipt> PostcodeInputValidator(string postcode)
        {
            var postcodeResult = new TaskCompletionSource<IFlowReceipt>();

            PhxTask.RunOnBackground(async () =>
            {
                try
                {
                var result = await _apiService.FetchLiveTVBundle(ZenvimexLiveTVBundle.FTA_ONLY_FILTER, postcode);
                // A null bundle or zero channels fails with the postcode error copy.
                if (result == null || result.LiveChannelItems.Count == 0)
                {
                    postcodeResult.TrySetResult(new FlowReceipt("PostcodeInputValidator", false) { 
                        ErrorMessage = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_ERROR)
                    });
                }
                else
                {
                    var receipt = new FlowReceipt("PostcodeInputValidator", true);
                    // LCNs and ChannelIds come from the same items in the same order, so index i
                    // in each list refers to the same channel.
                    var ret = new ScanValidationOutput()
                    {
                        LCNs = result.LiveChannelItems.Select(arg => arg.LCN).ToList(),
                        ChannelIds = result.LiveChannelItems.Select(arg => arg.Id).ToList(),
                        RegionCode = result.RegionCode
                    };
                    receipt.Extra = JsonConvert.SerializeObject(ret);
                    postcodeResult.TrySetResult(receipt);
                }
                }
                catch (Exception)
                {
                    postcodeResult.TrySetResult(new FlowReceipt("PostcodeInputValidator", false) {
                        ErrorMessage = _copySetter.GetCopy(ZenvimexAppCopy.TV_SCAN_POSTCODE_ERROR)
                    });
                }
            });
            return postcodeResult;
        }
    }
}
