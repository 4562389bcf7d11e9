/*
 * Inflates the feedback layout. On phones only, it also inflates a separate send button that sits
 * in the host activity's navigation bar while the fragment is started. OnStart hands the button to
 * SetRightItem with false, and OnStop hands it over again with true.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Controls;

namespace Zenvimex.Go.Core.Droid
{
	[MvxFromDroidViewModel]
	[MvxFragment(MvxContainer.Root, nameof(Resource.Id.content_frame), true)]
	[Register(nameof(FeedbackView))]
	public class FeedbackView : BaseSettingsFragment<FeedbackViewModel>
    {
        private View _rootView;
		/// <summary>
		/// Stays null on any form factor other than phone, which makes the OnStart and OnStop
		/// handling do nothing.
		/// </summary>
		private View _sendButton = null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            _rootView = this.BindingInflate(Resource.Layout.feedback_view, null);

			if (MvvmCross.Platform.Mvx.Resolve<Phoenix.Core.IPlatformProperties>().DeviceFormFactor == Phoenix.Core.FormFactor.Phone)
				_sendButton = this.BindingInflate(Resource.Layout.mvx_feedback_send_button, null);

			return _rootView;
        }

		public override void OnStart()
		{
			if(_sendButton != null)
				(Activity as INavigationActivity).SetRightItem(_sendButton, false);

			base.OnStart();
		}

		public override void OnStop()
		{
			if (_sendButton != null)
				(Activity as INavigationActivity).SetRightItem(_sendButton, true);
			
			base.OnStop();
		}
	}
}
