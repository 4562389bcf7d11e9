using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The blocker shown while a second display (HDMI, a mirrored screen) is connected. The
    /// starting activity names it all in the intent: "Layout" (the layout), "TextView" (the id of
    /// its message view), "ShowText", "hdmi_extra" (an HDMI cable rather than screen sharing) and
    /// the messages "HDMI_Blocker_String" and "AllShare_Blocker_String". It finishes when its
    /// starter finishes it (the display has gone), and its starter hears of that as an activity
    /// result. While it shows, the display is connected: Back leaves the app (its activities
    /// finish, as the main screen does when the blocker returns to it with the display still
    /// connected) rather than uncovering whatever is under the blocker.
    /// </summary>
    [Activity]
    public class PhxExternalDisplayActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var layout = Intent.GetIntExtra("Layout", 0);
            if (layout != 0)
            {
                SetContentView(layout);
            }

            var message = FindViewById<TextView>(Intent.GetIntExtra("TextView", 0));
            if (message == null)
            {
                return;
            }

            if (Intent.GetBooleanExtra("ShowText", false))
            {
                message.Text = Intent.GetStringExtra(Intent.GetBooleanExtra("hdmi_extra", false) ? "HDMI_Blocker_String" : "AllShare_Blocker_String");
                message.Visibility = ViewStates.Visible;
            }
            else
            {
                message.Visibility = ViewStates.Gone;
            }
        }

        public override void OnBackPressed()
        {
            FinishAffinity();
        }
    }
}
