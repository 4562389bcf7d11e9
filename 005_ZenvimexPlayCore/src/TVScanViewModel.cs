using System;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// The screen of a terrestrial channel scan, a step of the TV scan flow: StartScan asks the
    /// tuner to scan for the given LCNs, the tuner's broadcasts report progress and the number of
    /// channels found (UpdateProgressCommand) and the end (ScanCompleteCommand), and the flow's
    /// receipt succeeds when the scan completed. The flow resets the screen before each rescan.
    /// </summary>
    public partial class TVScanViewModel : PhxFlowViewModel
    {
        private readonly ITVScanService _scanService;
        private int _progress;
        private int _foundChannels;
        private MvxCommand<bool> _scanCompleteCommand;
        private MvxCommand<Tuple<int, int>> _updateProgressCommand;

        public TVScanViewModel(ITVScanService scanService)
        {
            _scanService = scanService;
        }

        /// <summary>How far the scan is, in percent.</summary>
        public int Progress
        {
            get { return _progress; }
            private set { SetProperty(ref _progress, value); }
        }

        /// <summary>The number of channels the scan has found so far.</summary>
        public int FoundChannels
        {
            get { return _foundChannels; }
            private set { SetProperty(ref _foundChannels, value); }
        }

        /// <summary>The tuner reports the end of the scan: true when it completed.</summary>
        public MvxCommand<bool> ScanCompleteCommand
        {
            get { return _scanCompleteCommand ?? (_scanCompleteCommand = new MvxCommand<bool>(completed => FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), completed)))); }
        }

        /// <summary>The tuner reports (progress in percent, channels found).</summary>
        public MvxCommand<Tuple<int, int>> UpdateProgressCommand
        {
            get
            {
                return _updateProgressCommand ?? (_updateProgressCommand = new MvxCommand<Tuple<int, int>>(update =>
                {
                    Progress = update.Item1;
                    FoundChannels = update.Item2;
                }));
            }
        }

        /// <summary>
        /// Starts the tuner's scan for the comma-separated LCNs; a scan that does not start ends
        /// the step unsuccessfully.
        /// </summary>
        public void StartScan(string lcns)
        {
            if (!_scanService.StartScan(lcns))
            {
                FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
            }
        }

        public override void Reset()
        {
            base.Reset();
            Progress = 0;
            FoundChannels = 0;
        }

        /// <summary>Leaving the screen cancels a scan still running.</summary>
        protected override void BackCommandExecute()
        {
            if (!FlowCompletionSource.Task.IsCompleted)
            {
                _scanService.CancelScan();
            }
            base.BackCommandExecute();
        }
    }
}
