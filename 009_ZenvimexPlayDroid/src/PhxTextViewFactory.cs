/*
 * Supplies child views for a ViewSwitcher: each MakeView call creates a new single-line, centred
 * PhxTextView at text size 18 with an end ellipsis, built on the application context rather than
 * on an activity.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Java.Lang;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PhxTextViewFactory : Java.Lang.Object, Android.Widget.ViewSwitcher.IViewFactory
    {
        public View MakeView()
        {
            // create a new TextView
            var textView = new PhxTextView(Android.App.Application.Context);
            textView.Gravity = GravityFlags.Center;
            textView.TextSize = 18;
            textView.Ellipsize = TextUtils.TruncateAt.End;
            textView.SetMaxLines(1);
            return textView;
        }
    }
}
