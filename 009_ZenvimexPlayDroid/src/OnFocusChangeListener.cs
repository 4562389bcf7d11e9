/*
 * Bridges Android focus callbacks to C#. OnFocusChangeListener implements the Java listener
 * interface, which is why it derives from Java.Lang.Object, and forwards each call to a stored
 * delegate, doing nothing when that delegate is null. OnFocusChangeEventArgs carries a focus flag
 * and an item position for list focus events.
 */
using System;
using Android.Views;

namespace Zenvimex.Play.Droid
{
    public class OnFocusChangeEventArgs : EventArgs
    {
        public bool HasFocus { get; private set; }
        public int Position { get; private set; }

        public OnFocusChangeEventArgs(bool hasFocus, int position)
        {
            HasFocus = hasFocus;
            Position = position;
        }
    }

    public class OnFocusChangeListener : Java.Lang.Object, View.IOnFocusChangeListener
    {
        private Action<View, bool> _focusChange;

        public OnFocusChangeListener(Action<View, bool> focusChange)
            : base()
        {
            _focusChange = focusChange;
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            if (_focusChange != null)
            {
                _focusChange(v, hasFocus);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
