/*
 * Shows a terms-and-conditions dialog whose long text is scrolled by D-pad keys pressed while
 * either button has focus. OnCreateView inflates the layout and caches the text view and both
 * buttons. OnResume attaches one key handler to both buttons and OnPause detaches it, so scrolling
 * works only while the dialog is resumed. Up and down move the text 100 pixels at a time, clamped
 * to the top and to the bottom of the last line plus padding.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;

using DallinEvans.MvvmCross.Droid.MvxRecyclerView;

using Zenvimex.Core;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
    public class DialogTermsConditionsView : BaseDialogFragment<DialogTermsConditionsViewModel>
    {
        TextView _tcview;

        View _negativeButton;
        View _positiveButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.dialog_term_generic);

            _tcview = view.FindViewById<TextView>(Resource.Id.dialog_text_item);
            _negativeButton = view.FindViewById(Resource.Id.two_button_negative);
            _positiveButton = view.FindViewById(Resource.Id.two_button_positive);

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

            // Paired with the removals in OnPause so repeated resumes do not stack duplicate
            // handlers on the buttons.
            _negativeButton.KeyPress += Button_KeyPress;
            _positiveButton.KeyPress += Button_KeyPress;

            // Requested again on resume so the positive button regains focus whenever the dialog
            // comes back.
            _positiveButton.RequestFocus();
        }

        public override void OnPause()
        {
            base.OnPause();
            _negativeButton.KeyPress -= Button_KeyPress;
            _positiveButton.KeyPress -= Button_KeyPress;
        }

        void Button_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.KeyCode == Keycode.DpadDown)
            {
                // Largest ScrollY that still shows the last line and its bottom padding, e.g. last
                // line bottom 1500, padding 40 and height 600 give 940.
                var maxScroll = _tcview.Layout.GetLineBottom(_tcview.LineCount - 1) +
                           Resources.GetDimensionPixelSize(Resource.Dimension.dialog_tc_text_padding_bottom) -
                           _tcview.Height;

                // Steps 100 pixels while a full step stays short of the limit, else snaps to it:
                // with a limit of 940, ScrollY 800 goes to 900, then 900 snaps to 940.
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
                // Mirrors the down case: steps up 100 while more than 100 remain, otherwise snaps
                // to the top at 0.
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
                // Other keys are left unhandled so they keep their default handling, such as
                // moving focus between the buttons.
                e.Handled = false;
            }
        }
    }
}
