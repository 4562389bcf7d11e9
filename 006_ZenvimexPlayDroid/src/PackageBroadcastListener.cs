/*
 * Reports package changes to a callback, off the main thread. Each broadcast's data URI is parsed,
 * and its scheme-specific part is passed on, for example "com.example.app" from
 * "package:com.example.app".
 */
using Android.Content;
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Analytics;
using Cirrious.CrossCore;
using Android.Net;

namespace Zenvimex.Play.Droid
{
    public class PackageBroadcastListener : BroadcastReceiver
    {
		private Action<string> _packageChange;

		public PackageBroadcastListener(Action<string> packageChange){
			_packageChange = packageChange;
		}

		public override void OnReceive(Context context, Intent intent)
		{
			// Runs on a thread-pool task, so the callback must not touch UI directly.
			Task.Run(() => {
                Android.Net.Uri uri = Android.Net.Uri.Parse(intent.DataString);
				if(_packageChange != null){
                    _packageChange(uri.SchemeSpecificPart);
				}
			});
		}
    }
}
