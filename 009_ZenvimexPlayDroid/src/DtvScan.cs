/*
 * Action names and intent extra keys for starting, cancelling and tracking a digital TV channel
 * scan, used by ScanStatusReceiver and TVScanView.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
    public class DtvScan
    {
        public const string ACTION_START_SCAN = "com.technicolor.android.dtvscan.action.ACTION_START_SCAN";
        public const string EXTRA_START_SCAN_PARAM = "params";

        public const string ACTION_CANCEL_SCAN = "com.technicolor.android.dtvscan.action.ACTION_CANCEL_SCAN";

        /// <summary>
        /// Action of the status broadcasts. TVScanView registers its receiver with a filter on this
        /// value.
        /// </summary>
        public const string SCAN_STATUS = "com.technicolor.android.dtvscan.SCAN_STATUS";

        /// <summary>
        /// Extras in a status broadcast: the status text, the progress and the number of channels
        /// found.
        /// </summary>
        public const string EXTRA_STATUS_VALUE = "status";
        public const string EXTRA_PROGRESS_VALUE = "progress";
        public const string EXTRA_NB_CHANNELS_VALUE = "nb_channels";

        string STATUS_IN_PROGRESS = "in-progress";
        string STATUS_COMPLETE = "complete";
        string STATUS_CANCELLED = "cancelled";
        string STATUS_FAILED = "failed";

    }
}
