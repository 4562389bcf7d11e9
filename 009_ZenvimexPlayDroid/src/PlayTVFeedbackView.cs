using Android.OS;
using Android.Views;
using Zenvimex.Play.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// Not added to the back stack and not cached, so each visit builds a fresh form inside the
  /// settings host.
  /// </summary>
  [MvxFragmentPresentation(ActivityHostViewModelType = null, FragmentContentId = Resource.Id.fragment_frame,
    AddToBackStack = false, EnterAnimation = Resource.Animation.frag_fade_in, ExitAnimation = Resource.Animation.frag_fade_out,
    PopEnterAnimation = Resource.Animation.frag_fade_in, PopExitAnimation = Resource.Animation.frag_fade_out,
    FragmentHostViewType = typeof(PlayTVSettingsView), IsCacheableFragment = false)]
  public class PlayTVFeedbackView : PhxFragment<PlayTVFeedbackViewModel>
  {
    private View _sendFeedback;
    private PhxEditText _feedback;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      base.OnCreateView(inflater, container, savedInstanceState);

      var view = this.BindingInflate(Resource.Layout.fragment_settings__feedback, container, false);
      _sendFeedback = view.FindViewById(Resource.Id.send_feedback);
      _feedback = view.FindViewById<PhxEditText>(Resource.Id.feedbackToSend);
      // The editor action (done or next on the TV keyboard) moves the user on from the text field.
      _feedback.EditorAction += Feedback_EditorAction;

      return view;
    }

    /// <summary>
    /// Hides the keyboard first so the send view is visible and can take D-pad focus, then focuses
    /// it so OK sends the feedback.
    /// </summary>
    void Feedback_EditorAction (object sender, global::Android.Widget.TextView.EditorActionEventArgs e)
    {
      HideKeyboard(_feedback);
      _sendFeedback.RequestFocus();
    }
  }
}
