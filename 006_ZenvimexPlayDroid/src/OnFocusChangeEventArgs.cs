/*
 * Carries a focus change for a list: whether focus was gained and the Position it refers to, both
 * fixed at construction.
 */
using System;

namespace Zenvimex.Play.Droid
{
    public class OnFocusChangeEventArgs : EventArgs
    {
        public bool HasFocus { get; private set; }
        public int Position { get; private set; }

        public OnFocusChangeEventArgs(bool hasFocus, int position)
        {
            this.HasFocus = hasFocus;
            this.Position = position;
        }
    }
}
