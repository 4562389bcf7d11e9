/*
 * Shows the bound marketing screen, with the action bar hidden while the fragment is resumed. Back
 * presses go through an exit flow that can close the whole app.
 */
using Android.Widget;
using Zenvimex.Go.Core.Droid;
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;
using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
	public class MarketingView : PhxFragment<MarketingViewModel>
	{
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			base.OnCreateView (inflater, container, savedInstanceState);

			// Attach is false because the fragment framework adds the returned view to the
			// container itself.
			View ignored = this.BindingInflate(Resource.Layout.mvx_marketing_view, container, false);
			return ignored;
		}

		public override void OnResume ()
		{
			if (ParentActivity.SupportActionBar != null)
				ParentActivity.SupportActionBar.Hide ();
			base.OnResume ();
		}

		public override void OnPause ()
		{
			if (ParentActivity.SupportActionBar != null)
				ParentActivity.SupportActionBar.Show ();
			base.OnPause ();
		}

		volatile bool _confirmingExit = false;
		/// <summary>
		/// Back is always reported as handled. The first press starts the exit flow on a background
		/// task, and later presses are ignored until that flow finishes. Only a successful flow
		/// whose worker asks to exit finishes this activity and its affinity.
		/// </summary>
		public override bool IsBackDisabled ()
		{
			if (_confirmingExit)
				return true;
			_confirmingExit = true;
			PhxTask.RunOnBackground(async () =>
				{
					IExitFlowWorker flowWorker = MvvmCross.Platform.Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IExitFlowWorker>();
					IFlowReceipt result = await ((IFlowWorker)flowWorker).ExecuteAsync();
					if(result.Success && flowWorker.Exit)
						this.Activity.FinishAffinity ();
			        _confirmingExit = false;
				});
			
			return true;
		}
	}
}
