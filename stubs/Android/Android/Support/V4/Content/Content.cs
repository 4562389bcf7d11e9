// Stand-in for Xamarin.Android's support content helpers (Android.Support.V4.Content): the in-app
// broadcast manager (receivers registered with it get matching broadcasts on the main queue) and
// ContextCompat.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Support.V4.Content
{
    public sealed partial class LocalBroadcastManager : Java.Lang.Object
    {
        static LocalBroadcastManager _instance;
        readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        readonly Handler _handler = new Handler(Looper.MainLooper);
        readonly Context _context;

        LocalBroadcastManager(Context context)
        {
            _context = context;
        }

        public static LocalBroadcastManager GetInstance(Context context)
        {
            return _instance ?? (_instance = new LocalBroadcastManager(context.ApplicationContext));
        }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers)
            {
                _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
            {
                _receivers.RemoveAll(r => r.Key == receiver);
            }
        }

        /// <summary>
        /// Queues the broadcast for the matching receivers; true when there is one.
        /// </summary>
        public bool SendBroadcast(Intent intent)
        {
            var receivers = Matching(intent);
            if (receivers.Count > 0)
            {
                _handler.Post(() => receivers.ForEach(r => r.OnReceive(_context, intent)));
            }

            return receivers.Count > 0;
        }

        public void SendBroadcastSync(Intent intent)
        {
            Matching(intent).ForEach(r => r.OnReceive(_context, intent));
        }

        List<BroadcastReceiver> Matching(Intent intent)
        {
            lock (_receivers)
            {
                // Receivers are ordered by filter priority here, whereas the library's local
                // broadcasts ignore priority and go in registration order.
                return _receivers.Where(r => r.Value.Matches(intent)).OrderByDescending(r => r.Value.Priority).Select(r => r.Key).ToList();
            }
        }
    }

    public partial class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// Colors and drawables come from resources without the context's theme, unlike the
        /// library, which uses the theme on newer API levels.
        /// </summary>
        public static Color GetColor(Context context, int id) => context.Resources.GetColor(id);

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}
