/*
 * Shows the parental settings fragment, whose classification list is reachable only within a
 * PIN-authenticated session. When the fragment's root gains focus without such a session, focus is
 * sent back to the settings button and the view model's command to start a session runs. When the
 * view model reports a session through the bound PinAuthenticatedSession property, the list takes
 * focus and scrolls to the view model's focus index. The focus handler attached in OnCreateView is
 * detached in OnDestroy.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Go.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class ParentalView : PhxFragment<ParentalViewModel>
    {
        private bool _pinAuthenticatedSession;
        private View _parentalView;
        private VerticalCarouselGridView _classificationList;

        public bool PinAuthenticatedSession
        {
            get
            {
                return _pinAuthenticatedSession;
            }

            set
            {
                _pinAuthenticatedSession = value;
                // Relies on _classificationList, which OnCreateView assigns before the binding is
                // applied. A false value only stores the flag.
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
            var view = this.BindingInflate(Resource.Layout.ParentalView, container, false);

            // Focus may leave the list through its front but not past its end. The cast needs a
            // leanback GridLayoutManager.
            _classificationList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.fragment_parental_classification_list);
            (_classificationList.GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, false);

            _parentalView = view.FindViewById(Resource.Id.fragment_parental);
            _parentalView.FocusChange += ParentalView_FocusChange;

            // Applied last, after the list and focus handler exist, so any value pushed by the
            // binding finds _classificationList set.
            this.CreateBindingSet<ParentalView, ParentalViewModel>().Bind(this).For(x => x.PinAuthenticatedSession).To(vm => vm.PinAuthenticatedSession).Apply();

            return view;
        }

        public override void OnDestroy()
        {
            // Null when OnCreateView never ran, so there is no handler to remove.
            if (_parentalView != null)
            {
                _parentalView.FocusChange -= ParentalView_FocusChange;
            }
            base.OnDestroy();
        }

        void ParentalView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Without a session, focus moves away before the command runs, so the list cannot
                // be reached until authentication succeeds.
                if (!ViewModel.PinAuthenticatedSession)
                {
                    Cirrious.CrossCore.Mvx.Resolve<IGlobalNavigationController>().FocusOn(Resource.Id.button_settings);
                    ViewModel.CreatePinAuthenticatedSessionCommand.Execute();
                    return;
                }
                _classificationList.RequestFocus();
            }
        }
    }
}
