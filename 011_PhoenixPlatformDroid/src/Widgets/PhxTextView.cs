using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's label, which layouts name as phx.PhxTextView and screens make in code; it is
    /// styled through <see cref="PhxViewStyleExtensions.Style"/>.
    /// </summary>
    public class PhxTextView : TextView
    {
        public PhxTextView(Context context)
            : base(context)
        {
        }

        public PhxTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public PhxTextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected PhxTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// The platform's text field, which layouts name as phx.PhxEditText.
    /// </summary>
    public class PhxEditText : EditText
    {
        public PhxEditText(Context context)
            : base(context)
        {
        }

        public PhxEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected PhxEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
