/*
 * Shows the Anytime screen as a fragment bound to AnytimeViewModel, inflating its layout through
 * MvvmCross binding so the view model's properties reach the views. A back press does not leave
 * the screen; focus moves to the genres bar instead.
 */
using Zenvimex.Core;

using Phoenix.Platform.Droid;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.Ioc;

using Phoenix.Core.Security;
using Phoenix.Platform.Entitlements;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Zenvimex.Go.Core;
using Zenvimex.Go.Droid;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
	public class AnytimeView : PhxFragment<AnytimeViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			return this.BindingInflate(Resource.Layout.AnytimeView, container, false);
		}

        public override bool OnBackPressed()
        {
            // The navigation controller is resolved from the Mvx IoC container, so it must be
            // registered before back is pressed, and the method returns true on every call.
            var gnc = Mvx.Resolve<IGlobalNavigationController>();
            gnc.FocusOn(Resource.Id.genres_bar);

	        return true;
        }
	}
}
