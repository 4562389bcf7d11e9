/*
 * A parental-control settings fragment that keeps its classification list behind a PIN session.
 * When the screen container gains focus and no session is authenticated, focus goes back to the
 * settings list and the view model's command to create a PIN session runs. Once the view model
 * reports an authenticated session through the bound PinAuthenticatedSession property, focus moves
 * into the classification list, which scrolls to the view model's focus index. The focus handler
 * is attached in OnCreateView and detached in OnDestroy.
 */
using Phoenix.Platform.Droid;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Go.Core;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(fragmentContentId: Resource.Id.fragment_setting_side_menu, enterAnimation: Resource.Animation.fade_in, exitAnimation: Resource.Animation.fade_out, popEnterAnimation: Resource.Animation.fade_in, popExitAnimation: Resource.Animation.fade_out, fragmentHostViewType: typeof(PlayTVSettingsView))]
    public class ParentalView : PhxFragment<ParentalViewModel>
    {
        private bool _pinAuthenticatedSession;

        private View _parentalView;
        private VerticalCarouselGridView _classificationList;
        /// <summary>
        /// The binding calls this setter. It relies on _classificationList, which OnCreateView
        /// assigns before it applies the binding. Setting false only stores the value.
        /// </summary>
        public bool PinAuthenticatedSession
        {
            get
            {
                return _pinAuthenticatedSession;
            }
            set
            {
                _pinAuthenticatedSession = value;
                if (_pinAuthenticatedSession)
                {
                    _classificationList.RequestFocus();
                    _classificationList.ScrollToPosition(ViewModel.ClassificationFocusIndex);
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.view_settings_parental, container, false);

            _classificationList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.meta_list);

            var layoutManager = _classificationList.GetLayoutManager() as GridLayoutManager;
            layoutManager.SetFocusOutAllowed(true, false);

            _parentalView = view.FindViewById(Resource.Id.parental_controls_screen);

            _parentalView.FocusChange += ParentalView_FocusChange;

            var bindingset = this.CreateBindingSet<ParentalView, ParentalViewModel>();
            bindingset.Bind(this).For(x => x.PinAuthenticatedSession).To(vm => vm.PinAuthenticatedSession);
            bindingset.Apply();

            return view;
        }

        public override void OnDestroy()
        {

            // Null if OnCreateView never ran, in which case there is nothing to unsubscribe.
            if(_parentalView != null)
            {
                _parentalView.FocusChange -= ParentalView_FocusChange;
            }

            base.OnDestroy();

        }

        private void ParentalView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if(e.HasFocus)
            {

                // Without a session, focus moves back to the settings list before the PIN command
                // runs. With a session, focus goes straight into the classifications.
                if (!ViewModel.PinAuthenticatedSession)
                {
                    Mvx.Resolve<IGlobalNavigationController>().FocusOn(Resource.Id.settings_list);

                    ViewModel.CreatePinAuthenticatedSessionCommand.Execute();
                }
                else
                {
                    _classificationList.RequestFocus();
                }
            }
        }
    }
}
