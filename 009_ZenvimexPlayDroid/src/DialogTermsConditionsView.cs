/*
 * Terms and conditions dialog fragment, presented through MvvmCross dialog presentation with a
 * back stack entry. OnCreateView inflates the layout and keeps the text view and both buttons.
 * While the fragment is resumed, key presses on either button are hooked so that D-pad up and down
 * scroll the text in 100 pixel steps while focus stays on the buttons. OnBackPressed reports every
 * back press as handled.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zenvimex.Play.Core;
using MvvmCross.Droid.Support.V4;
using Phoenix.Core;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform.Converters;
using Zenvimex.Core;
using Android.Runtime;

namespace Zenvimex.Play.Droid
{
    [MvxDialogFragmentPresentation(AddToBackStack = true)]
    [Register("DialogTermsConditionsView")]
    public class DialogTermsConditionsView : BaseDialogFragment<DialogTermsConditionsViewModel>
    {
        private TextView _tcview;
        private View _negativeButton;
        private View _positiveButton;

        public DialogTermsConditionsView() : base() {}
        /// <summary>
        /// Constructor used by the Android runtime when it wraps an existing Java instance.
        /// </summary>
        protected DialogTermsConditionsView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.DialogTermsConditionsView);
            _tcview = view.FindViewById<TextView>(Resource.Id.tcview);
            _negativeButton = view.FindViewById(Resource.Id.negative_button);
            _positiveButton = view.FindViewById(Resource.Id.positive_button);

            // Initial focus goes to the positive button; OnResume requests it again after
            // attaching the key handlers.
            _positiveButton.RequestFocus();
            return view;
        }

        public override bool OnBackPressed()
        {
            return true;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached on resume and removed on pause, so a pause and resume cycle
            // never leaves them attached twice.
            _negativeButton.KeyPress += Button_KeyPress;
            _positiveButton.KeyPress += Button_KeyPress;
            _positiveButton.RequestFocus();
        }

        public override void OnPause()
        {
            base.OnPause();
            _negativeButton.KeyPress -= Button_KeyPress;
            _positiveButton.KeyPress -= Button_KeyPress;
        }

        private void Button_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.KeyCode == Keycode.DpadDown)
            {
                // Largest scroll offset: bottom of the last text line plus the close button top
                // margin, minus the visible height; text ending at 1500 px with a 40 px margin and
                // 600 px height gives 940.
                var maxScroll = _tcview.Layout.GetLineBottom(_tcview.LineCount - 1) + Resources.GetDimensionPixelSize(Resource.Dimension.dialog_tv_close_button_margin_top) - _tcview.Height;
                // Steps 100 px while more than 100 px remain, otherwise snaps to the end so the
                // offset never passes maxScroll; at ScrollY 880 with maxScroll 940 it jumps
                // straight to 940.
                if (_tcview.ScrollY < maxScroll - 100)
                {
                    _tcview.ScrollBy(0, 100);
                }
                else
                {
                    _tcview.ScrollTo(0, maxScroll);
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keycode.DpadUp)
            {
                // Mirror of the down case: steps back 100 px, or snaps to the top once 100 px or
                // less remain.
                if (_tcview.ScrollY > 100)
                {
                    _tcview.ScrollBy(0, -100);
                }
                else
                {
                    _tcview.ScrollTo(0, 0);
                }
                e.Handled = true;
            }
            else
            {
                // Other keys are left unhandled, so their normal handling continues.
                e.Handled = false;
            }
        }
    }
}
