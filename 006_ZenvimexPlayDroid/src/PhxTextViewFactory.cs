/*
 * Supplies the views a ViewSwitcher creates for its children: single-line, centered text views of
 * size 18 that end overflowing text with an ellipsis.
 */
using System;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
	public class PhxTextViewFactory : Java.Lang.Object, ViewSwitcher.IViewFactory
	{
		public View MakeView()
		{
			PhxTextView textView = new PhxTextView(Application.Context);
			textView.Gravity = GravityFlags.Center;
			textView.TextSize = 18;
			textView.Ellipsize = TextUtils.TruncateAt.End;
			textView.SetMaxLines(1);
			return textView;
		}
	}
}
