/*
 * A layout that shows one channel name at a time in a TextSwitcher and lets D-pad left and right
 * step through the channel list. The text slides in the direction of travel, and the left and
 * right indicators show only when another channel exists on that side. Child views are looked up
 * on the first measure, and every display call returns early until then. Setting Channels, or
 * calling SetIndex with user false, redraws without animation. A key press changes the index,
 * raises IndexChanged and then redraws with animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Platform.Core;

using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.ChannelTextSwitcher")]
    public class ChannelTextSwitcher : RelativeLayout, IViewIndex
    {
        TextSwitcher _ts;
        View _leftIndicator = null;
        View _rightIndicator = null;

        List<Channel> _channels = null;
        /// <summary>
        /// When this index is at or past the channel count, both display methods show an empty
        /// string and leave the indicators as they were.
        /// </summary>
        int _selectedIndex = 0;

        public List<Channel> Channels { get => _channels; set { _channels = value; SetInitialChannelDisplay(); } }

        public event EventHandler<MvxValueEventArgs<int>> IndexChanged;

        /// <summary>
        /// With user true only the stored index changes and nothing is redrawn; with false the text
        /// is replaced without animation and the indicators are refreshed.
        /// </summary>
        public void SetIndex(int index, bool user)
        {
            _selectedIndex = index;

            if (!user)
            {
                SetInitialChannelDisplay();
            }
        }

        public ChannelTextSwitcher(IntPtr ptr, Android.Runtime.JniHandleOwnership handle) : base(ptr, handle)
        {
        }

        public ChannelTextSwitcher(Context context) : this(context, null)
        {

        }

        public ChannelTextSwitcher(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ChannelTextSwitcher(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // Only key-up events move the selection. A left press at index 0, or a right press on
            // the last channel or with no channels, goes to the base dispatcher.
            if (e.Action == KeyEventActions.Up)
            {
                if (e.KeyCode == Keycode.DpadLeft && _selectedIndex > 0)
                {
                    _selectedIndex--;
                    // The animations are set before SetAnimatedChannelDisplay calls SetText, so
                    // the new name enters from the left and the old one leaves to the right.
                    _ts.SetInAnimation(Context, Resource.Animation.slide_in_left);
                    _ts.SetOutAnimation(Context, Resource.Animation.slide_out_right);

                    // Handlers run before the text changes, and they receive the new index.
                    IndexChanged?.Invoke(this, new MvxValueEventArgs<int>(_selectedIndex));
                    SetAnimatedChannelDisplay();
                    return true;
                }
                if (e.KeyCode == Keycode.DpadRight && _channels != null && _selectedIndex < _channels.Count-1)
                {
                    _selectedIndex++;
                    _ts.SetInAnimation(Context, Resource.Animation.slide_in_right);
                    _ts.SetOutAnimation(Context, Resource.Animation.slide_out_left);

                    IndexChanged?.Invoke(this, new MvxValueEventArgs<int>(_selectedIndex));
                    SetAnimatedChannelDisplay();
                    return true;
                }
            }

            //  Default
            return base.DispatchKeyEvent(e);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // This runs after every measure, but the _ts null check inside limits the lookup to
            // the first pass.
            FindChildViews();
        }

        private void FindChildViews()
        {
            if (_ts == null)
            {
                _leftIndicator = FindViewById(Resource.Id.dodReel_Cell_LeftChannelIndicator);
                _rightIndicator = FindViewById(Resource.Id.dodReel_Cell_RightChannelIndicator);

                _ts = FindViewById<TextSwitcher>(Resource.Id.dodReel_Cell_ChannelTextSwitcher);
                // The factory creates the TextSwitcher's child text views, so it must be set
                // before any text is assigned.
                _ts.SetFactory(new PhxTextViewFactory());

                // Channels and an index may be set before layout; they are shown here once the
                // views exist.
                SetInitialChannelDisplay();
            }
        }

        private void SetInitialChannelDisplay()
        {
            if (_ts == null)
            {
                return;
            }

            if (_channels != null && _selectedIndex < _channels.Count)
            {
                _ts.SetCurrentText(_channels[_selectedIndex].Name);
                // The indicator update is posted to the view's queue, so it reads _selectedIndex
                // and _channels when it runs, not when it is posted.
                Post(() =>
                {
                    _leftIndicator.Visibility = _selectedIndex > 0 ? ViewStates.Visible : ViewStates.Gone;
                    _rightIndicator.Visibility = _selectedIndex < _channels.Count-1 ? ViewStates.Visible : ViewStates.Gone;
                });
            }
            else
            {
                _ts.SetCurrentText("");
            }
        }

        private void SetAnimatedChannelDisplay()
        {
            if (_ts == null)
            {
                return;
            }

            if (_channels != null && _selectedIndex < _channels.Count)
            {
                // SetText plays the in and out animations set by DispatchKeyEvent, whereas
                // SetCurrentText swaps the text without them.
                _ts.SetText(_channels[_selectedIndex].Name);
                Post(() =>
                {
                    _leftIndicator.Visibility = _selectedIndex > 0 ? ViewStates.Visible : ViewStates.Gone;
                    _rightIndicator.Visibility = _selectedIndex < _channels.Count-1 ? ViewStates.Visible : ViewStates.Gone;
                });
            }
            else
            {
                _ts.SetCurrentText("");
            }
        }
    }
}
