// Stand-in for Xamarin.Android (Android.App.Activity): whether an activity is the root of its task,
// and finishing the activity it started for a result.
using System.Linq;

namespace Android.App
{
    public partial class Activity
    {
        /// <summary>True for the bottom activity of the task.</summary>
        public bool IsTaskRoot => ActivityThread.Current?.Activities.FirstOrDefault() == this;

        /// <summary>Finishes the activities this one started with <paramref name="requestCode"/> for a result.</summary>
        public void FinishActivity(int requestCode)
        {
            var thread = ActivityThread.Require();
            foreach (var started in thread.Activities.Where(a => a.Record?.ResultTo == Record && a.Record.RequestCode == requestCode).ToList())
            {
                started.Finish();
            }
        }
    }
}
