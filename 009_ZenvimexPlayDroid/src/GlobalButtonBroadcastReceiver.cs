/*
 * Manifest-registered receiver that carries the system global-button action name.
 */
using Android.Content;
using Android.App;

namespace Zenvimex.Play.Droid
{
    [BroadcastReceiver(Enabled = true)]
    public class GlobalButtonBroadcastReceiver : EventSourceBroadcastReceiver
    {
        public const string ACTION = "android.intent.action.GLOBAL_BUTTON";
    }
}
