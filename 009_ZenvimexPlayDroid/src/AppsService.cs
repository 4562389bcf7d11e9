/*
 * Long-running Android service that turns system events into local broadcasts: package additions
 * and removals become an app-list-invalidated broadcast, and system-wide OTA status intents are
 * re-sent unchanged over the local broadcast manager, where AppsBridgeService listens. Binding
 * returns an in-process binder that exposes the service object, and AppsServiceConnection hands
 * that object to an IAppsServiceConsumer.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core.Carousels;
using MvvmCross.Platform.Core;
using Android.Support.V4.Content;

namespace Zenvimex.Play.Droid
{
    [Service(Label = "AppsService", Name = "zenvimex.play.droid.AppsService")]
    [IntentFilter(new[] { "zenvimex.play.droid.AppsService"})]
    public class AppsService : Service
    {
        // Local-only action raised whenever an installed package is added or removed.
        public const string ACTION_APP_LIST_INVALIDATED = "LaunchItemsManager.APP_LIST_INVALIDATED";
        // Received system-wide and re-broadcast locally under this same action.
        public const string ACTION_OTA_STATUS = "dormeren.box.launcher.OTA_STATUS";

        private EventSourceBroadcastReceiver _otaStatusReceiver;
        private PackageBroadcastListener _packageListener;
        private IBinder _binder;

        public override IBinder OnBind(Intent intent)
        {
            _binder = new AppsServiceBinder(this);
            return _binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky, so Android recreates the service after killing it; the start intent itself
            // is ignored.
            return StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            _packageListener = new PackageBroadcastListener((packageName) => {
                InvalidateAppsList();
            });

            var packageChangeFilter = new IntentFilter();
            packageChangeFilter.AddAction(Intent.ActionPackageAdded);
            packageChangeFilter.AddAction(Intent.ActionPackageRemoved);
            // These broadcasts carry package: URIs, and a filter without this scheme would match
            // none of them.
            packageChangeFilter.AddDataScheme("package");

            this.RegisterReceiver(_packageListener, packageChangeFilter);

            _otaStatusReceiver = new EventSourceBroadcastReceiver();
            _otaStatusReceiver.Receive += OTAStatusReceiver_Receive;
            var otaStatusFilter = new IntentFilter(ACTION_OTA_STATUS);
            RegisterReceiver(_otaStatusReceiver, otaStatusFilter);
        }

        // Undoes both registrations made in OnCreate.
        public override void OnDestroy()
        {
            UnregisterReceiver(_packageListener);

            _otaStatusReceiver.Receive -= OTAStatusReceiver_Receive;
            UnregisterReceiver(_otaStatusReceiver);

            base.OnDestroy();
        }

        private void InvalidateAppsList()
        {
            LocalBroadcastManager.GetInstance(this).SendBroadcast(new Intent(ACTION_APP_LIST_INVALIDATED));
        }

        private void OTAStatusReceiver_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
            if (e.Value.Action == ACTION_OTA_STATUS)
            {
                LocalBroadcastManager.GetInstance(this).SendBroadcast(e.Value);
            }
        }
    }

    public class AppsServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private IAppsServiceConsumer _consumer;

        public AppsServiceConnection(IAppsServiceConsumer consumer)
        {
            _consumer = consumer;
        }

        public void OnServiceConnected(ComponentName name, IBinder binder)
        {
            // The cast succeeds only for the in-process binder returned by OnBind; any other
            // binder leaves the consumer unchanged.
            var appsServiceBinder = binder as AppsServiceBinder;

            if (_consumer != null && appsServiceBinder != null)
            {
                _consumer.SetAppsService(appsServiceBinder.GetAppsService());
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // Clears the consumer's reference once the connection drops.
            _consumer.SetAppsService(null);
        }
    }

    public class AppsServiceBinder : Binder
    {
        private readonly AppsService _service;

        public AppsServiceBinder(AppsService service)
        {
            _service = service;
        }

        public AppsService GetAppsService()
        {
            return _service;
        }
    }
}
