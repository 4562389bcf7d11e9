// Stand-in for Xamarin.Android (Android.App.Dialog): its KeyPress event (the dialog's key
// listener), which sees a key before the dialog's views do.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog
    {
        public event EventHandler<DialogKeyEventArgs> KeyPress;

        /// <summary>True when a KeyPress handler took the key.</summary>
        bool OnKeyPress(KeyEvent e)
        {
            if (KeyPress == null)
            {
                return false;
            }

            var args = new DialogKeyEventArgs(true, e.KeyCode, e);
            KeyPress(this, args);
            return args.Handled;
        }
    }
}

namespace Android.Content
{
    public class DialogKeyEventArgs : EventArgs
    {
        public DialogKeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
        {
            Handled = handled;
            KeyCode = keyCode;
            Event = e;
        }

        public bool Handled { get; set; }

        public Keycode KeyCode { get; }

        public KeyEvent Event { get; }
    }
}
