/*
 * Turns each broadcast into a Receive event, raised on a thread-pool task so handlers run off the
 * thread that delivered the broadcast.
 */
using Android.Content;
using Android.Util;

using MvvmCross.Platform.Core;

using System;
using System.Threading.Tasks;

namespace Zenvimex.Play.Droid
{
    public class EventSourceBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler<MvxValueEventArgs<Intent>> Receive;

        public override void OnReceive(Context context, Intent intent)
        {
            Task.Run(() => { Receive?.Raise(this, intent); });
        }
    }
}
