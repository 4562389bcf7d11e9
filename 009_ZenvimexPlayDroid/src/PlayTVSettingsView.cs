/*
 * Settings screen fragment that inflates a bound layout holding a vertical settings grid. Focus
 * searches inside the content layout go through SettingsFocusSearchListener, and the grid lets
 * focus leave it in both directions. A dwell-selection listener with a 250 ms delay is created
 * once per view and attached to the grid only between OnResume and OnPause, where it is also
 * paused. Back moves focus to the grid, or to the HamSettings item when the grid already has it.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Zenvimex.Go.Core;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, false, 2131034128, 2131034129, 2131034128, 2131034129)]
    public class PlayTVSettingsView : PhxFragment<PlayTVSettingsViewModel>
    {
        /// <summary>
        /// Dwell time, in ms, passed to the selection listener.
        /// </summary>
        private const int DWELL_SELECTION_MS = 250;

        private VerticalCarouselGridView _settingsList;
        private DwellSelectionViewHolderListener _dwellSelectionListener;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_playtv_settings, container, false);

            var relativeLayout = view.FindViewById<FocusFinderRelativeLayout>(Resource.Id.fragmentContent);
            relativeLayout.FocusSearchListener = new SettingsFocusSearchListener();

            _settingsList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.listSettings);

            // Ensure focus out is allowed for all.
            var layoutManager = _settingsList.GetLayoutManager() as GridLayoutManager;
            layoutManager.SetFocusOutAllowed(true, true);

            _dwellSelectionListener = new DwellSelectionViewHolderListener(DWELL_SELECTION_MS);

            return view;
        }

        public override void OnPause()
        {
            // The listener is detached before it is paused so the grid stops reporting selections
            // to it. The null checks cover lifecycle calls before OnCreateView has set the fields.
            if(_settingsList != null && _dwellSelectionListener !=null)
            {
                _settingsList.RemoveOnChildViewHolderSelectedListener(_dwellSelectionListener);
                _dwellSelectionListener.OnPause();
            }

            base.OnPause();
        }

        public override void OnResume()
        {
            // Re-attached on every resume, matching the removal in OnPause.
            if (_settingsList != null && _dwellSelectionListener != null)
            {
                _settingsList.AddOnChildViewHolderSelectedListener(_dwellSelectionListener);
            }

            base.OnResume();
        }

        public override bool OnBackPressed()
        {
            // The first back press returns focus to the grid, and a press while the grid has focus
            // goes to the navigation item; either way the press is consumed.
            if (_settingsList.HasFocus)
            {
                Mvx.Resolve<IGlobalNavigationController>().FocusOn(Resource.Id.HamSettings);
            }
            else
            {
                _settingsList.RequestFocus();
            }

            return true;
        }
    }

    public class SettingsFocusSearchListener : BaseFocusSearchListener
    {
        public override View OnFocusSearch(View focused, FocusSearchDirection direction, View defaultFocus)
        {
            // Only a default target with the Settings or settingAccountUsername id is accepted.
            // Any other target, and a null one, returns null.
            if (defaultFocus != null)
            {
                if (defaultFocus.Id == Resource.Id.Settings || defaultFocus.Id == Resource.Id.settingAccountUsername)
                {
                    return defaultFocus;
                }
            }

            return null;
        }
    }
}
