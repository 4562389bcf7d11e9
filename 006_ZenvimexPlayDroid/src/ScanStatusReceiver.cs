/*
 * Turns scan status broadcasts into calls on two commands that TVScanView binds to its view model.
 * Every SCAN_STATUS intent first passes the progress and channel count to ProgressCommand. Then
 * "complete" calls CompleteCommand with true, and "failed" or "cancelled" calls it with false. Any
 * other status, such as "in-progress" or a missing one, reports progress only.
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
            // Intents with any other action are ignored.
            if (intent.Action == DtvScan.SCAN_STATUS)
            {
                // A missing progress or channel count extra is read as 0.
                var progress = intent.GetIntExtra(DtvScan.EXTRA_PROGRESS_VALUE, 0);
                var nbChannels = intent.GetIntExtra(DtvScan.EXTRA_NB_CHANNELS_VALUE, 0);
                var status = intent.GetStringExtra(DtvScan.EXTRA_STATUS_VALUE);

                // Commands stay null until the binding sets them, so a broadcast received earlier
                // is dropped.
                if (_progressCommand != null)
                {
                    // For example, progress 100 with 12 channels passes the tuple (100, 12), and a
                    // status of "complete" then also passes true below.
                    _progressCommand.Execute(new Tuple<int, int>(progress, nbChannels));
                }

                if(status == "failed")
                {
                    if (_completeCommand != null)
                    {
                        _completeCommand.Execute(false);
                    }
                }

                if(status == "complete")
                {
                    if (_completeCommand != null)
                    {
                        _completeCommand.Execute(true);
                    }
                }

                if(status == "cancelled")
                {
                    if (_completeCommand != null)
                    {
                        _completeCommand.Execute(false);
                    }
                }
            }
        }
    }
}
