/*
 * Receives channel-scan status broadcasts and passes them to two commands that are set from
 * outside; TVScanView binds them to its view model. Each matching broadcast first reports progress
 * and channel count, then, if its status is final, reports the outcome.
 */
using System;
using System.Windows.Input;
using Android.Content;

namespace Zenvimex.Play.Droid
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class ScanStatusReceiver : BroadcastReceiver
    {
        private ICommand _progressCommand;
        private ICommand _completeCommand;

        public ICommand ProgressCommand
        {
            get { return _progressCommand; }
            set { _progressCommand = value; }
        }

        public ICommand CompleteCommand
        {
            get { return _completeCommand; }
            set { _completeCommand = value; }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Other actions are ignored. A missing progress or channel-count extra defaults to 0.
            if (intent.Action == DtvScan.SCAN_STATUS)
            {
                var progress = intent.GetIntExtra(DtvScan.EXTRA_PROGRESS_VALUE, 0);
                var channels = intent.GetIntExtra(DtvScan.EXTRA_NB_CHANNELS_VALUE, 0);
                var status = intent.GetStringExtra(DtvScan.EXTRA_STATUS_VALUE);

                if (_progressCommand != null)
                {
                    // Progress goes out as a (progress, channels) tuple, for example (40, 12).
                    _progressCommand.Execute(new Tuple<int, int>(progress, channels));
                }

                // "complete" passes true, while "failed" and "cancelled" pass false. "in-progress"
                // and any other status run no completion command, but the progress command has
                // already run for every status.
                if (status == "failed" && _completeCommand != null)
                {
                    _completeCommand.Execute(false);
                }

                if (status == "complete" && _completeCommand != null)
                {
                    _completeCommand.Execute(true);
                }

                if (status == "cancelled" && _completeCommand != null)
                {
                    _completeCommand.Execute(false);
                }
            }
        }
    }
}
