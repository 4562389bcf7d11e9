/*
 * Holds the action names and extra keys of the scan status broadcast. TVScanView registers for
 * SCAN_STATUS, and ScanStatusReceiver reads the status, progress and channel-count extras by these
 * keys.
 */
namespace Zenvimex.Play.Droid
{
    public class DtvScan
    {
        public const string ACTION_START_SCAN = "com.technicolor.android.dtvscan.action.ACTION_START_SCAN";

        public const string EXTRA_START_SCAN_PARAM = "params";

        public const string ACTION_CANCEL_SCAN = "com.technicolor.android.dtvscan.action.ACTION_CANCEL_SCAN";

        public const string SCAN_STATUS = "com.technicolor.android.dtvscan.SCAN_STATUS";

        public const string EXTRA_STATUS_VALUE = "status";

        public const string EXTRA_PROGRESS_VALUE = "progress";

        public const string EXTRA_NB_CHANNELS_VALUE = "nb_channels";

        /// <summary>
        /// The receiver compares the status extra against literal strings that equal these values.
        /// </summary>
        private string STATUS_IN_PROGRESS = "in-progress";

        private string STATUS_COMPLETE = "complete";

        private string STATUS_CANCELLED = "cancelled";

        private string STATUS_FAILED = "failed";
    }
}
