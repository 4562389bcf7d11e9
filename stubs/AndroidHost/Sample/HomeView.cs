// The host's sample app: the home screen, bound to HomeViewModel; it shows the device's connection,
// read from the connectivity service whenever Android announces a change.
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using MvvmCross.Droid.Views;

namespace AndroidHost.Sample
{
    [Activity]
    public class HomeView : MvxActivity<HomeViewModel>
    {
        readonly ConnectivityReceiver _receiver = new ConnectivityReceiver();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.home);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _receiver.View = this;
            RegisterReceiver(_receiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
            ShowNetwork();
        }

        protected override void OnPause()
        {
            UnregisterReceiver(_receiver);
            base.OnPause();
        }

        void ShowNetwork()
        {
            var network = ((ConnectivityManager)GetSystemService(ConnectivityService))?.ActiveNetworkInfo;
            ViewModel.Network = network == null ? "Offline" : "Online (" + network.TypeName + ")";
        }

        class ConnectivityReceiver : BroadcastReceiver
        {
            public HomeView View;

            public override void OnReceive(Context context, Intent intent)
            {
                View.ShowNetwork();
            }
        }
    }
}
