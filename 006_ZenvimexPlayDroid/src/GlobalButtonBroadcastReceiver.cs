/*
 * Receiver for the global button broadcast; it has no logic of its own and raises events through
 * the base class.
 */
using Android.Content;

namespace Zenvimex.Play.Droid
{
	[BroadcastReceiver(Enabled = true)]
	public class GlobalButtonBroadcastReceiver : EventSourceBroadcastReceiver
	{
		public const string ACTION = "android.intent.action.GLOBAL_BUTTON";
		public GlobalButtonBroadcastReceiver()
		{
		}
	}
}
