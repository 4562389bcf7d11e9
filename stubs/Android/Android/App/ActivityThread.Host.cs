// Stand-in only (no Xamarin.Android counterpart): the system side of the process (continued): what a
// host reads of the task to show it, and the end of the process.
using System.Linq;
using Android.OS;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        /// <summary>
        /// Where the top activity is in its life cycle (Stopped when the app is in the background);
        /// null when the task is empty.
        /// </summary>
        public ActivityState? TopActivityState => _activities.LastOrDefault()?.State;

        /// <summary>
        /// The process whose code the calling thread runs (an ended one's tasks may still run), or null.
        /// </summary>
        public static ActivityThread Caller => Poster.Value;

        /// <summary>
        /// The process ends, as when Android kills it: no life-cycle call runs, the main queue is
        /// emptied and this is no longer the current process, so that a host can start another.
        /// </summary>
        public void Exit()
        {
            Looper.MainLooper.Queue.Remove(m => true);
            if (Current == this)
            {
                Current = null;
            }
        }
    }
}
