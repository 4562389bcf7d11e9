// Stand-in for Xamarin.Android (Android.App.Activity): the activity's options menu, made by
// OnCreateOptionsMenu when the window first shows (an AppCompat activity) and again after
// InvalidateOptionsMenu; its menu inflater; touches dispatched to the window's views.
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        MenuBuilder _optionsMenu;
        MenuInflater _menuInflater;
        bool _menuInvalidated;

        public MenuInflater MenuInflater => _menuInflater ?? (_menuInflater = new MenuInflater(this));

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        /// <summary>Makes the options menu again, on the main queue (once for several calls).</summary>
        public virtual void InvalidateOptionsMenu()
        {
            if (_menuInvalidated)
            {
                return;
            }

            _menuInvalidated = true;
            Window.DecorView.Post(CreateOptionsMenu);
        }

        internal void CreateOptionsMenu()
        {
            _menuInvalidated = false;
            if (IsDestroyed)
            {
                return;
            }

            _optionsMenu = _optionsMenu ?? new MenuBuilder();
            _optionsMenu.Clear();
            OnCreateOptionsMenu(_optionsMenu);
        }

        /// <summary>A touch of the screen: to the window's views.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Down)
            {
                OnUserInteraction();
            }

            return Window.DecorView.DispatchTouchEvent(ev);
        }
    }
}
