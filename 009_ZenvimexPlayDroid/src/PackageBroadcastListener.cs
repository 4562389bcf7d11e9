/*
 * Broadcast receiver that passes each intent's package name to a callback on a thread-pool task.
 * The name is the scheme-specific part of the intent data, so "package:a.b" gives "a.b".
 */
using System;
using Android.Content;
using System.Threading.Tasks;

namespace Zenvimex.Play.Droid
{
    public class PackageBroadcastListener : BroadcastReceiver
    {
        private Action<string> _packageChange;

        public PackageBroadcastListener(Action<string> packageChange)
        {
            _packageChange = packageChange;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            Task.Run(() =>
            {
                var packageURI = Android.Net.Uri.Parse(intent.DataString);
                
                if (_packageChange != null)
                {
                    _packageChange(packageURI.SchemeSpecificPart);
                }
            });
        }
    }
}
