/*
 * Hosts the fragments of a PhxModalStackViewModel in a dialog-themed activity. OnCreate continues
 * only when MvvmCross setup succeeds; otherwise it runs the base and finishes at once. On phones
 * it also requests an action bar and shows a custom title view. Back presses are ignored when the
 * top fragment disables back. When at most one back-stack entry remains, they close the modal
 * through CloseCommand. Otherwise they fall through to the base handling.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
	[Activity(Label = "ModalStackView", Theme = "@style/Dialog.Deck",
		ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.AdjustResize,
		ResizeableActivity = false)]
    [MvxActivityPresentation]
	public class ModalStackView : BaseActivity<PhxModalStackViewModel>
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			if (ZenvimexAndroidEnsureMvx.EnsureMvxConfigured(this))
			{				
				base.OnCreate(savedInstanceState);

				//set appbar layout for non modal views
				var isEmbeddedPhone = Mvx.Resolve<global::Phoenix.Core.IPlatformProperties>().DeviceFormFactor == Phoenix.Core.FormFactor.Phone;
				if (isEmbeddedPhone)
				{
					// Android requires feature requests before SetContentView, so the phone check
					// is split around it.
					Window.RequestFeature(WindowFeatures.ActionBar);
				}

				SetContentView(Resource.Layout.modal_stack_holder);

				if (isEmbeddedPhone)
				{
					SupportActionBar.SetCustomView(Resource.Layout.actionbar_title_nav);
					SupportActionBar.SetDisplayShowCustomEnabled(true);
				}

			}
			else
			{
				base.OnCreate(savedInstanceState);
				Finish();
			}
		}

		public override void OnBackPressed()
        {
            if (TopFragment is IPhxFragment && (TopFragment as IPhxFragment).IsBackDisabled())
                return;

            if (SupportFragmentManager.BackStackEntryCount <= 1)
            {
                ViewModel.CloseCommand.Execute(true);
                return;
            }

            base.OnBackPressed();
        }
	}
}
