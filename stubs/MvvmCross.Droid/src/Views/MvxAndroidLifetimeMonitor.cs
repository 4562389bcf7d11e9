// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): MvxAndroidLifetimeMonitor, which the MvvmCross
// activities tell of their life cycles; it knows the live activities and the one on top.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using MvvmCross.Platform.Droid.Platform;

namespace MvvmCross.Droid.Views
{
    public enum MvxActivityState
    {
        OnCreate,
        OnResume,
        OnDestroy,
    }

    public class MvxActivityEventArgs : EventArgs
    {
        public MvxActivityEventArgs(Activity activity, MvxActivityState activityState)
        {
            Activity = activity;
            ActivityState = activityState;
        }

        public Activity Activity { get; }

        public MvxActivityState ActivityState { get; }
    }

    public class MvxAndroidLifetimeMonitor : IMvxAndroidCurrentTopActivity
    {
        private readonly List<Activity> _activities = new List<Activity>();

        /// <summary>Raised on the main thread after an activity was created (its view model set), resumed or destroyed.</summary>
        public event EventHandler<MvxActivityEventArgs> ActivityChanged;

        /// <summary>
        /// The top activity that stays: one that is finishing (its finish queued behind what the
        /// app posts meanwhile) is leaving, and a view shown now belongs to the one below.
        /// </summary>
        public Activity Activity
        {
            get
            {
                lock (_activities)
                {
                    return _activities.LastOrDefault(a => !a.IsFinishing) ?? _activities.LastOrDefault();
                }
            }
        }

        /// <summary>The live activities, the top one last.</summary>
        public IReadOnlyList<Activity> Activities
        {
            get
            {
                lock (_activities)
                {
                    return _activities.ToList();
                }
            }
        }

        public virtual void OnCreate(Activity activity)
        {
            MoveToTop(activity);
            ActivityChanged?.Invoke(this, new MvxActivityEventArgs(activity, MvxActivityState.OnCreate));
        }

        public virtual void OnResume(Activity activity)
        {
            MoveToTop(activity);
            ActivityChanged?.Invoke(this, new MvxActivityEventArgs(activity, MvxActivityState.OnResume));
        }

        public virtual void OnDestroy(Activity activity)
        {
            lock (_activities)
            {
                _activities.Remove(activity);
            }

            ActivityChanged?.Invoke(this, new MvxActivityEventArgs(activity, MvxActivityState.OnDestroy));
        }

        private void MoveToTop(Activity activity)
        {
            lock (_activities)
            {
                _activities.Remove(activity);
                _activities.Add(activity);
            }
        }
    }
}
