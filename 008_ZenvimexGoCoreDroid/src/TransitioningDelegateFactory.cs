using System.Threading.Tasks;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Support.V7.App;
using Android.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Makes the delegate that moves a player view between its place in the screen (windowed) and
    /// the whole window (full screen).
    /// </summary>
    public static class TransitioningDelegateFactory
    {
        public static ITransitioningDelegate TransitioningDelegateForAPIVersion(AppCompatActivity activity, PhxDroidView target, ScreenOrientation windowedOrientation, Drawable windowedActionBarBackground)
        {
            return new WindowTransitioningDelegate(activity, target, windowedOrientation, windowedActionBarBackground);
        }

        /// <summary>
        /// Full screen: the target leaves its parent for the window's content, the action bar hides,
        /// the window goes full screen and the activity turns to landscape (the side the device is
        /// turned to: 90 degrees is reverse landscape). Windowed: the target goes back where it was,
        /// the action bar shows with its windowed background and the windowed orientation returns.
        /// </summary>
        private class WindowTransitioningDelegate : ITransitioningDelegate
        {
            private readonly AppCompatActivity _activity;
            private readonly ScreenOrientation _windowedOrientation;
            private readonly Drawable _windowedActionBarBackground;
            private PhxDroidView _target;
            private ViewGroup _windowedParent;
            private int _windowedIndex;
            private ViewGroup.LayoutParams _windowedLayout;

            public WindowTransitioningDelegate(AppCompatActivity activity, PhxDroidView target, ScreenOrientation windowedOrientation, Drawable windowedActionBarBackground)
            {
                _activity = activity;
                _target = target;
                _windowedOrientation = windowedOrientation;
                _windowedActionBarBackground = windowedActionBarBackground;
            }

            public void UpdateTarget(PhxDroidView target)
            {
                _target = target;
            }

            public Task RunFullScreenTransitionAsync(int orientation)
            {
                var content = _activity.FindViewById<ViewGroup>(Android.Resource.Id.Content);
                if (_windowedParent == null && _target.Parent is ViewGroup parent && parent != content)
                {
                    _windowedParent = parent;
                    _windowedIndex = parent.IndexOfChild(_target);
                    _windowedLayout = _target.LayoutParameters;
                    parent.RemoveView(_target);
                    content.AddView(_target, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                }

                _activity.SupportActionBar.Hide();
                _activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
                _activity.RequestedOrientation = orientation > 45 && orientation <= 135 ? ScreenOrientation.ReverseLandscape : ScreenOrientation.SensorLandscape;
                return Task.CompletedTask;
            }

            public Task RunWindowedTransitionAsync()
            {
                if (_windowedParent != null)
                {
                    (_target.Parent as ViewGroup)?.RemoveView(_target);
                    _windowedParent.AddView(_target, _windowedIndex, _windowedLayout);
                    _windowedParent = null;
                }

                _activity.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                _activity.SupportActionBar.SetBackgroundDrawable(_windowedActionBarBackground);
                _activity.SupportActionBar.Show();
                _activity.RequestedOrientation = _windowedOrientation;
                return Task.CompletedTask;
            }

            public void Cleanup()
            {
                if (_windowedParent != null)
                {
                    RunWindowedTransitionAsync();
                }
            }
        }
    }
}
