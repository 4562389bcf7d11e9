/*
 * Hosts the TV settings menu: a vertical list of settings beside a container where a chosen
 * setting's page appears as a child fragment. While its view exists, it registers itself with the
 * platform presenter as host for ten settings view models, and OnDestroy undoes each registration.
 * Show builds the fragment that matches a requested view model and swaps it into the container. A
 * dwell-selection listener is attached to the list only between OnResume and OnPause, and back
 * toggles focus between the list and the navigation arrow.
 */
namespace Zenvimex.Play.Droid
{
    using System;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Zenvimex.Core;
    using Zenvimex.Go.Core;
    using Zenvimex.Play.Core;
    using Android.Content.Res;
    using Android.Support.V4.Widget;
    using Android.Support.V17.Leanback.Widget;
    using Phoenix.Platform.Droid;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Zenvimex.Core.Binding.Droid;
    using Phoenix.Core.Exceptions;
    using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
    using Cirrious.CrossCore;
    using Phoenix.Core;
    using Android.Support.V4.App;
    using Cirrious.MvvmCross.Binding.Droid.Binding;
    using Cirrious.MvvmCross.Droid.Binding.MvvmCross.Droid.Views;
    using Cirrious.MvvmCross.Droid.Views;
    using Android.Support.V17.Leanback.App;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Cirrious.MvvmCross.ViewModels;
    using System.Threading.Tasks;
    using Cirrious.MvvmCross.Binding.Droid.Views;
    using Cirrious.MvvmCross.Droid.FullFragging.Presenter;
    
    /// <summary>
    /// Play TV settings view.
    /// </summary>
    public class PlayTVSettingsView : PhxFragment<PlayTVSettingsViewModel>, IPhxFragmentHost, IMvxFragmentHost
    {
		/// <summary>
		/// Passed to DwellSelectionViewHolderListener when the view is created.
		/// </summary>
		private const int DWELL_SELECTION_MS = 250;

		private VerticalCarouselGridView _settingsList;
		private DwellSelectionViewHolderListener _dwellSelectionListener;   
        
		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			var settingsFragment = this.BindingInflate(Resource.Layout.SettingsMenuPage, container, false);

			// With SettingsFocusSearchListener, a focus search from the menu keeps its default
			// target only when that target is the power-off item or the settings list, and returns
			// null otherwise.
			settingsFragment.FindViewById<FocusFinderRelativeLayout>(Resource.Id.settingsMenu).FocusSearchListener = new SettingsFocusSearchListener();
			// The next line lets focus leave the list through both its front and its end.
			_settingsList = settingsFragment.FindViewById<VerticalCarouselGridView>(Resource.Id.settingsMenuList);
			(_settingsList.GetLayoutManager() as Android.Support.V17.Leanback.Widget.GridLayoutManager).SetFocusOutAllowed(true, true);

		    // One listener is built per created view and reused by each OnResume/OnPause pair.
		    _dwellSelectionListener = new DwellSelectionViewHolderListener(DWELL_SELECTION_MS);  

		    // The presenter is resolved from the MvvmCross IoC container and cast to
		    // PhxAndroidPresenter for host registration.
		    var presenter = Mvx.Resolve<IMvxAndroidViewPresenter>() as PhxAndroidPresenter;
            // The view models registered here must match those unregistered in OnDestroy; the
            // order of the two lists differs, but the set is the same.
            presenter.RegisterViewModelAtHost<ParentalViewModel>(this);
		    presenter.RegisterViewModelAtHost<PinSettingsViewModel>(this);
		    presenter.RegisterViewModelAtHost<ManageDevicesViewModel>(this);
		    presenter.RegisterViewModelAtHost<PrivacyViewModel>(this);
		    presenter.RegisterViewModelAtHost<SearchSettingsViewModel>(this);
		    presenter.RegisterViewModelAtHost<HelpViewModel>(this);
		    presenter.RegisterViewModelAtHost<TVScanSettingsViewModel>(this);
		    presenter.RegisterViewModelAtHost<SystemSettingsViewModel>(this);
		    presenter.RegisterViewModelAtHost<PlaybackSettingsViewModel>(this);
		    presenter.RegisterViewModelAtHost<PlayTVFeedbackViewModel>(this);
		
			return settingsFragment;
		}


        public override void OnPause()
        {
			if (_settingsList != null && _dwellSelectionListener != null)
			{
		            // The listener is removed and paused before base.OnPause, so it gets no
		            // selection events while the fragment is paused.
		            _settingsList.RemoveOnChildViewHolderSelectedListener(_dwellSelectionListener);
		            _dwellSelectionListener.OnPause();
		        }
		
		        base.OnPause();
		    }
		
		    public override void OnResume()
		    {
		        if (_settingsList != null && _dwellSelectionListener != null)
		        {
		            // Added back on every resume, matching the removal in OnPause.
		            _settingsList.AddOnChildViewHolderSelectedListener(_dwellSelectionListener);
		        }
		        
		        base.OnResume();
        }
         
        public override void OnDestroy()
        {
            var presenter = Mvx.Resolve<IMvxAndroidViewPresenter>() as PhxAndroidPresenter;
            // All ten host registrations from OnCreateView are removed before base.OnDestroy.
            presenter.UnRegisterViewModelAtHost<ParentalViewModel>(this);
            presenter.UnRegisterViewModelAtHost<PinSettingsViewModel>(this);
            presenter.UnRegisterViewModelAtHost<ManageDevicesViewModel>(this);
            presenter.UnRegisterViewModelAtHost<PlaybackSettingsViewModel>(this);
            presenter.UnRegisterViewModelAtHost<PrivacyViewModel>(this);
            presenter.UnRegisterViewModelAtHost<SearchSettingsViewModel>(this);
            presenter.UnRegisterViewModelAtHost<HelpViewModel>(this);
            presenter.UnRegisterViewModelAtHost<TVScanSettingsViewModel>(this);
            presenter.UnRegisterViewModelAtHost<SystemSettingsViewModel>(this);
            presenter.UnRegisterViewModelAtHost<PlayTVFeedbackViewModel>(this);

            base.OnDestroy();
        }
        #region Backstack Management

        public override bool OnBackPressed()
        {
            // From the list, back goes to the settings navigation arrow; from elsewhere, such as
            // an open settings page, it first returns focus to the list, so two presses go page,
            // list, arrow.
            if(_settingsList.HasFocus)
            {
                IGlobalNavigationController globalNavigationController = Mvx.Resolve<IGlobalNavigationController>();
                globalNavigationController.FocusOn(Resource.Id.settings_nav_arrow);
            }
            else
            {
                _settingsList.RequestFocus();
            }
            // claim the back press
            return true;
        }

        #endregion

        #region implementation of IMvxFragmentHost

        //Handles "full frag" navigation
        //We can't use IPhxPageHost as we are already embedded
        public bool Show(MvxViewModelRequest request, Bundle bundle)
        {
            Type outFragmentType;
            // View models without a registered fragment type return false, leaving the request
            // unhandled here.
            if (Mvx.Resolve<IPhxFragmentTypeLookup>().TryGetFragmentType(request.ViewModelType, out outFragmentType))
            {
                // The fragment is built with its parameterless constructor and gets the request
                // bundle as its arguments.
                var newFragment = (IMvxFragmentView)Activator.CreateInstance(outFragmentType);
                (newFragment as Android.App.Fragment).Arguments = bundle;

                string backStackPresVal;
                if (request.PresentationValues != null && request.PresentationValues.TryGetValue("BackStack", out backStackPresVal))
                {
                    bool.Parse(backStackPresVal);
                }

                // Whatever is in fragmentsContainer is replaced, fading for enter, exit and pop,
                // with a tag of the type name plus "Tag"; no back stack entry is added, and the
                // commit proceeds even after state has been saved.
                ChildFragmentManager
                    .BeginTransaction()
                    .SetCustomAnimations(Resource.Animation.fragment_fadein, Resource.Animation.fragment_fadeout,
                                         Resource.Animation.fragment_fadein, Resource.Animation.fragment_fadeout)
                    .Replace(Resource.Id.fragmentsContainer, newFragment as Android.App.Fragment, newFragment.GetType().Name + "Tag")
                    .CommitAllowingStateLoss();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles "full frag" closure
        /// </summary>
        public void WillBeDestroyed()
        {
        }

        public Task<bool> Close(PhxPresentationHint hint)
        {
            // Returns an already completed task with false, so closing is never handled by this
            // host.
            return Task.FromResult(false);
        }

        public Task<bool> PopTo(PhxPresentationHint hint)
        {
            // Returns an already completed task with false, so popping is never handled by this
            // host.
            return Task.FromResult(false);
        }
        
        #endregion
    }
}
