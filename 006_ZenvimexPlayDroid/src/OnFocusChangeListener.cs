/*
 * Adapts a C# delegate to Android's focus-change listener interface, passing each view and focus
 * flag on to it. A null delegate turns every callback into a no-op.
 */
using System;
using Android.Views;

namespace Zenvimex.Play.Droid
{
    public class OnFocusChangeListener : Java.Lang.Object, Android.Views.View.IOnFocusChangeListener
    {
        private Action<View, bool> _focusChange;

        public OnFocusChangeListener(Action<View, bool> focusChange)
        {
            _focusChange = focusChange;
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            if (_focusChange != null)
                _focusChange(v, hasFocus);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
