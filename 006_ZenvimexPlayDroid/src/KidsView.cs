/*
 * Shows the kids screen as a fragment bound to KidsViewModel: it inflates the FragmentKids layout
 * with data binding, and when back is pressed it moves focus to the play home button in the global
 * navigation instead of leaving the screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
    using Zenvimex.Go.Droid;
    using Android.App;
    using Phoenix.Platform.Droid;
    using DallinEvans.MvvmCross.Droid.Adapters;
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Binding.BindingContext;
    using Cirrious.MvvmCross.Droid.Binding.Leanback;
    using Cirrious.MvvmCross.Droid.Binding.MvvmCross.Droid.Platform;
    using Android.Support.V17.Leanback.Widget;
    using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Zenvimex.Core.Binding.Droid;
    using Android.Support.V4.Widget;
    using Android.Content;
    using Phoenix.Core;
    using Cirrious.MvvmCross.Binding.Droid.Binding;
    using Cirrious.MvvmCross.Droid.StarterPack;
    
	/// <summary>
	/// Play kids view.
	/// </summary>
	public class KidsView : PhxFragment<Go.Core.KidsViewModel>
    {
		/// <summary>
		/// Ons the create view.
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call runs first so the fragment's binding setup is in place before the
            // layout is inflated; its returned view is not used.
            base.OnCreateView(inflater, container, savedInstanceState);
            
            // attachToRoot is false because the fragment system attaches the returned view to the
            // container itself.
            View home = this.BindingInflate(Resource.Layout.FragmentKids, container, false);
                            
            return home;
        }

        public override bool OnBackPressed()
        {
            //Go back to menu
            IGlobalNavigationController globalNavigationController = Mvx.Resolve<IGlobalNavigationController>();
            // The navigation controller comes from the MvvmCross IoC container, and focus goes to
            // the home button of the main menu.
            globalNavigationController.FocusOn(Resource.Id.playHomeButton);
			
			// claim the back press
            return true;
        }
    }
}
