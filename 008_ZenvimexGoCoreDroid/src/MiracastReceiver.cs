using System;
using Android.Content;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Hears the broadcasts of a mirrored screen: the HDMI cable plugged in or out, and a Samsung
    /// AllShare cast starting or stopping (each with a "state" extra, true while connected).
    /// MiracastActive is true while either is connected; OnMiracastChanged tells each change.
    /// </summary>
    public class MiracastReceiver : BroadcastReceiver
    {
        private const string HdmiPluggedAction = "android.intent.action.HDMI_PLUGGED";
        private const string AllShareStateAction = "com.sec.android.allshare.intent.action.CAST_GETSTATE";

        private bool _hdmiActive;
        private bool _allShareActive;

        public event EventHandler<MiracastChangedEventArgs> OnMiracastChanged;

        public bool MiracastActive => _hdmiActive || _allShareActive;

        public override void OnReceive(Context context, Intent intent)
        {
            var connected = intent.GetBooleanExtra("state", false);
            MiracastReceiverType type;
            if (intent.Action == HdmiPluggedAction)
            {
                _hdmiActive = connected;
                type = MiracastReceiverType.HDMI;
            }
            else if (intent.Action == AllShareStateAction)
            {
                _allShareActive = connected;
                type = MiracastReceiverType.MIRACAST;
            }
            else
            {
                return;
            }

            OnMiracastChanged?.Invoke(this, new MiracastChangedEventArgs(type));
        }
    }

    public class MiracastChangedEventArgs : EventArgs
    {
        public MiracastChangedEventArgs(MiracastReceiverType receiverType)
        {
            ReceiverType = receiverType;
        }

        public MiracastReceiverType ReceiverType { get; }
    }
}
