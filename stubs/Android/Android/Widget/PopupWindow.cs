// Stand-in for Xamarin.Android's Android.Widget.PopupWindow: a window of its own over the screen,
// shown below an anchor view, holding the content view; back (while focusable) or Dismiss closes
// it and raises DismissEvent. It is a dialog of the process here, so it shows with the dialogs.
using System;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public partial class PopupWindow : Java.Lang.Object
    {
        readonly int _width;
        readonly int _height;
        Drawable _background;
        Dialog _window;

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            _width = width;
            _height = height;
            Focusable = focusable;
        }

        public View ContentView { get; }

        public bool Focusable { get; }

        public bool IsShowing => _window != null && _window.IsShowing;

        public event EventHandler DismissEvent;

        public void SetBackgroundDrawable(Drawable background) => _background = background;

        public void ShowAsDropDown(View anchor)
        {
            _window = new Dialog(anchor.Context);
            _window.SetCancelable(Focusable);
            _window.SetContentView(ContentView, new ViewGroup.LayoutParams(_width, _height));
            _window.Window.SetBackgroundDrawable(_background);
            _window.DismissEvent += (sender, e) => DismissEvent?.Invoke(this, EventArgs.Empty);
            _window.Show();
        }

        public void Dismiss() => _window?.Dismiss();
    }
}
