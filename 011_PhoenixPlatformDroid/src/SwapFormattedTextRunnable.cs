/*
 * Runnable that replaces a TextView's text with a formatted or plain string value, then fades the
 * view to full opacity over 150 ms. IFormattedText values go through
 * AndroidFormattedStringConverter: as a spannable when IsRichText is set, and as a plain string
 * otherwise.
 */
using System;
using System.IO.Compression;
using System.Text;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    public class SwapFormattedTextRunnable : Java.Lang.Object, IRunnable
    {
        private View _v;
        private object _value;

        public SwapFormattedTextRunnable(View v, object value)
        {
            _v = v;
            _value = value;
        }

        public void Run()
        {
            // A value that is neither formatted text nor a string leaves the text unchanged, but
            // the fade-in below still runs.
            if (_value is IFormattedText)
            {
                var formatter = new AndroidFormattedStringConverter();

                // Rich text is set with BufferType.Spannable so the spans produced by the
                // converter are kept on the TextView.
                if ((_value as IFormattedText).IsRichText)
                {
                    (_v as TextView).SetText((ICharSequence)(SpannableString)formatter.Convert(_value, typeof(SpannableString), null, null), TextView.BufferType.Spannable);
                }
                else
                {
                    (_v as TextView).Text = (string)formatter.Convert(_value, typeof(string), null, null);
                }
            }
            else if (_value is string)
            {
                (_v as TextView).Text = _value as string;
            }

            // The fade always targets alpha 1 from whatever alpha the view has now, whether or not
            // the text changed.
            _v.Animate()
              .Alpha(1.0f)
              .SetDuration(150)
              .Start();
        }
    }
}
