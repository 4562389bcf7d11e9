/*
 * An activity that shows the channel scan screen and listens for scan status broadcasts. In
 * OnCreate it creates a ScanStatusReceiver, registers it for the scan status action, and binds the
 * receiver's progress and completion commands to the view model, so every broadcast reaches the
 * view model. OnDestroy unregisters that same receiver instance.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
    [Activity(
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        Name = "zenvimex.play.droid.TVScanView",
        ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.UiMode | ConfigChanges.FontScale,
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Behind, 
        HardwareAccelerated = true)
    ]
    public class TVScanView : BaseActivity<TVScanViewModel>
    {
        /// <summary>
        /// Kept in a field because unregistering needs the same instance that was registered.
        /// </summary>
        private ScanStatusReceiver _receiver;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            SetContentView(Resource.Layout.view_venue_scan);

            _receiver = new ScanStatusReceiver();
            RegisterReceiver(_receiver, new IntentFilter(DtvScan.SCAN_STATUS));

            var set = this.CreateBindingSet<TVScanView, TVScanViewModel>();

            // These bindings target the receiver object, not a view. ScanCompleteCommand gets true
            // or false, and UpdateProgressCommand gets a (progress, channels) tuple.
            set.Bind(_receiver)
                .For(x => x.CompleteCommand)
                .To(vm => vm.ScanCompleteCommand);

            set.Bind(_receiver)
                .For(x => x.ProgressCommand)
                .To(vm => vm.UpdateProgressCommand);

            set.Apply();
        }

        protected override void OnDestroy()
        {
            UnregisterReceiver(_receiver);

            base.OnDestroy();
        }
    }
}
