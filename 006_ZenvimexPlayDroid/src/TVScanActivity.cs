/*
 * Runs the TV scan screen. OnCreate registers a ScanStatusReceiver for SCAN_STATUS broadcasts and
 * binds its progress and completion commands to the view model, and OnDestroy unregisters it.
 * Between OnStart and OnStop, the activity is registered with the presenter as host for prompt and
 * input dialog view models. Also converts an integer progress to a percentage label.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Presenter;
using Cirrious.MvvmCross.Droid.Views;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Zenvimex.Play.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Activity(Icon = "@mipmap/icon", Theme = "@style/MainTheme",
              Name = "zenvimex.play.droid.TVScanView", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale
              | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation
              | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize
              | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, MainLauncher = false, 
              ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated = true)]
    public class TVScanView : BaseActivity<TVScanViewModel>
    {
        private ScanStatusReceiver _receiver;

        protected override void OnCreate(Bundle bundle)
        {
            // Apply theme and base Bind/onCreate process
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.TVScanActivity);

            _receiver = new ScanStatusReceiver();
            // Registered in OnCreate and unregistered in OnDestroy, so broadcasts reach the view
            // model for the activity's whole lifetime.
            RegisterReceiver(_receiver, new IntentFilter(DtvScan.SCAN_STATUS));

            // Until this binding applies, the receiver's commands are null and it drops any status
            // it receives.
            this.CreateBindingSet<TVScanView, TVScanViewModel>().Bind(_receiver).For(v => v.CompleteCommand).To(vm => vm.ScanCompleteCommand).
                Bind(_receiver).For(v => v.ProgressCommand).To(vm => vm.UpdateProgressCommand).Apply();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The cast requires that the resolved presenter be a PhxAndroidPresenter.
            var presenter = (PhxAndroidPresenter)Cirrious.CrossCore.Mvx.Resolve<IMvxAndroidViewPresenter>();
            presenter.RegisterViewModelAtHost<PromptViewModel>(this);
            presenter.RegisterViewModelAtHost<InputDialogViewModel>(this);
        }

        protected override void OnStop()
        {
            base.OnStop();

            var presenter = (PhxAndroidPresenter)Cirrious.CrossCore.Mvx.Resolve<IMvxAndroidViewPresenter>();
            // Mirrors the registration in OnStart so the presenter keeps no host entry for this
            // activity while it is stopped.
            presenter.UnRegisterViewModelAtHost<PromptViewModel>(this);
            presenter.UnRegisterViewModelAtHost<InputDialogViewModel>(this);
        }

        protected override void OnDestroy()
        {
            // Done before base.OnDestroy to balance the RegisterReceiver call in OnCreate.
            UnregisterReceiver(_receiver);
            base.OnDestroy();
        }
    }

    public class ProgressToPercentageValueConverter : Cirrious.CrossCore.Converters.MvxValueConverter<int, string>
    {
        protected override string Convert(int value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // For example, 42 becomes "42%". The value is not clamped.
            return string.Format("{0}%", value);
        }
    }
}
