// Stand-in for Xamarin.Android's Android.Views.InputMethods: the soft keyboard (shown or hidden,
// nothing drawn) and the editor actions of text fields.
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool IsAcceptingText { get; private set; }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            // This stub ignores the view and flags and always returns true; Android's
            // ShowSoftInput can return false, for example when the view is not the one the input
            // method serves.
            IsAcceptingText = true;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var shown = IsAcceptingText;
            IsAcceptingText = false;
            return shown;
        }

        public CompletionInfo[] Completions { get; private set; }

        public void DisplayCompletions(View view, CompletionInfo[] completions) => Completions = completions;

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
            IsAcceptingText = !IsAcceptingText;
        }
    }

    public partial class CompletionInfo : Java.Lang.Object
    {
        public CompletionInfo(long id, int index, string text)
        {
            Id = id;
            Position = index;
            Text = text;
        }

        public long Id { get; }

        public int Position { get; }

        public string Text { get; }
    }
}
