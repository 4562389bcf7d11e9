/*
 * Builds the parental-control settings screen: OnCreateView inflates the layout, SetViews looks up
 * each widget in it, and SetMvxBindings wires those widgets to the view model's texts, switch
 * state and commands. The order matters. The bindings target the fields that SetViews fills, and
 * those lookups need rootView to exist first, so each step depends on the one before it.
 */
using Android.OS;
using Phoenix.Core;
using MvvmCross.Droid.Views;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Zenvimex.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace Zenvimex.Go.Core.Droid
{
    public class ParentalView : BaseSettingsFragment<ParentalViewModel>
    {
        private View rootView;
        private Switch enabledControlSwitch;
        private TextView messageText;
        private TextView enabledControlText;
        private ViewGroup changePinLayout;
        private TextView changePinText;
        private TextView classificationText;
        private View disabledView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The inflated view is kept in rootView so SetViews can search it. It is inflated with
            // a null parent and then returned as the fragment's view.
            rootView = this.BindingInflate(Resource.Layout.parental_view, null);

            SetViews();
            SetMvxBindings();

            return rootView;
        }

        private void SetViews()
        {
            enabledControlSwitch = rootView.FindViewById<Switch>(Resource.Id.EnabledControlSwitch);
            messageText = rootView.FindViewById<TextView>(Resource.Id.MessageText);
            enabledControlText = rootView.FindViewById<TextView>(Resource.Id.EnabledControlText);
            changePinLayout = rootView.FindViewById<ViewGroup>(Resource.Id.ChangePinLayout);
            changePinText = rootView.FindViewById<TextView>(Resource.Id.ChangePinText);
            classificationText = rootView.FindViewById<TextView>(Resource.Id.ClassificationText);
            disabledView = rootView.FindViewById<View>(Resource.Id.DisabledView);
        }

        private void SetMvxBindings()
        {
            var set = this.CreateBindingSet<ParentalView, ParentalViewModel>();

            set.Bind(messageText).For("SW_FormattedText").To(vh => vh.Message);
            set.Bind(enabledControlText).For("SW_FormattedText").To(vh => vh.EnableControlsMessage);

            // The switch's Checked state follows ParentalControlEnabled, and a click on it also
            // runs the toggle command.
            set.Bind(enabledControlSwitch).For(v => v.Checked).To(vh => vh.ParentalControlEnabled);
            set.Bind(enabledControlSwitch).For("Click").To(vh => vh.ToggleParentalControlsCommand);

            set.Bind(changePinLayout).For("Click").To(vh => vh.ChangeParentalPinCommand);
            set.Bind(changePinText).For("SW_FormattedText").To(vh => vh.ChangePinTitle);
            set.Bind(classificationText).For("SW_FormattedText").To(vh => vh.SelectClassificationTitle);
            // The disabled overlay's visibility is derived from ParentalControlEnabled through the
            // BoolToVisibility converter, with true passed as the converter parameter.
            set.Bind(disabledView).For(v => v.Visibility).To(vh => vh.ParentalControlEnabled).WithConversion("BoolToVisibility", true);

            // None of the bindings declared above take effect until Apply runs.
            set.Apply();
        }
    }
}
