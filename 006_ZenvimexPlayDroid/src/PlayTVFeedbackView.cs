/*
 * A fragment for PlayTVFeedbackViewModel that inflates a bound feedback layout and keeps
 * references to the message field and the send view. When the message field raises an editor
 * action, the fragment hides the keyboard and moves focus to the send view.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlayTVFeedbackView : PhxFragment<Core.PlayTVFeedbackViewModel>
    {
        private View _sendFeedback;
        private PhxEditText _feedback;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.PlayTVFeedbackView, container, false);
            _sendFeedback = view.FindViewById(Resource.Id.Feedback_Send);
            _feedback = view.FindViewById<PhxEditText>(Resource.Id.Feedback_Message);
            // Subscribed on each OnCreateView to the newly inflated field, so the stored fields
            // always point at the current view.
            _feedback.EditorAction += Feedback_EditorAction;

            return view;
        }

        /// <summary>
        /// Runs for any editor action, since the action id is not checked.
        /// </summary>
        void Feedback_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            HideKeyboard(_feedback);
            _sendFeedback.RequestFocus();
        }
    }
}
