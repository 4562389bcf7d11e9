using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// What an Android device can play and what kind of box it is; set-top apps report theirs.
    /// </summary>
    [Flags]
    public enum DeviceFlags
    {
        None = 0,
        Box = 1 << 0,
        CanPlaybackSD = 1 << 1,
        CanPlaybackHD = 1 << 2,
        CanPlaybackUHD = 1 << 3,
    }

    /// <summary>
    /// The Android device as the app sees it. Its id is made once and kept in the secret text
    /// store under the configured key ("app.deviceidsecretstorekey"); the form factor is TV on a
    /// leanback device, tablet from a smallest width of 600dp, else phone; the connection follows
    /// the system's connectivity broadcasts (connected over Wi-Fi until one says otherwise).
    /// Set-top apps override what their box reports.
    /// </summary>
    public class PhxDroidPlatformProperties : IPlatformProperties
    {
        public const string DeviceIdKeySetting = "app.deviceidsecretstorekey";
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        private readonly object _lock = new object();
        private ConnectionType _connectionType = ConnectionType.Wifi;
        private string _deviceId;

        public PhxDroidPlatformProperties()
        {
            var receiver = new ConnectivityReceiver(this);
            Application.Context?.RegisterReceiver(receiver, new IntentFilter(ConnectivityAction));
        }

        public event EventHandler<OnConnectionTypeChangedEventArgs> onConnectionChanged;

        public virtual string DeviceID
        {
            get
            {
                lock (_lock)
                {
                    if (_deviceId == null)
                    {
                        var key = PhxConfiguration.Instance.Get(DeviceIdKeySetting) ?? "phx.deviceIdentifier";
                        var store = Mvx.TryResolve(out IPhxSecretTextStore secrets) ? secrets : new PhxDroidSecretTextStore();
                        _deviceId = store.GetSecret(key);
                        if (string.IsNullOrEmpty(_deviceId))
                        {
                            _deviceId = Guid.NewGuid().ToString("N");
                            store.SetSecret(key, _deviceId);
                        }
                    }

                    return _deviceId;
                }
            }
        }

        public virtual string DeviceNickName => Build.Model;

        public virtual string DeviceModelNumber => Build.Model;

        public virtual string DeviceManufacturer => Build.Manufacturer;

        public virtual string DeviceClass => DeviceFormFactor == FormFactor.TV ? "TV" : DeviceFormFactor == FormFactor.Tablet ? "TABLET" : "PHONE";

        public virtual string Device => Build.Device;

        public virtual string Firmware => Build.VERSION.Incremental;

        public virtual string Serial => Build.Serial;

        public virtual string SetupVersion => string.Empty;

        public virtual string SecurityLevel => "L3";

        /// <summary>The registered IPhxRssService's answer; empty where the app registers none.</summary>
        public virtual string RssStatus => Mvx.TryResolve(out IPhxRssService rss) ? rss.RssStatus : string.Empty;

        /// <summary>The environment the firmware reports; none on a plain Android device.</summary>
        public virtual string FirmwareEnvironment => string.Empty;

        public virtual DeviceFlags DeviceFlags => DeviceFlags.None;

        public OSEnvironment OS => OSEnvironment.Android;

        public virtual string OSVersion => Build.VERSION.Release;

        public virtual FormFactor DeviceFormFactor
        {
            get
            {
                var context = Application.Context;
                if (context?.PackageManager?.HasSystemFeature(PackageManager.FeatureLeanback) == true)
                {
                    return FormFactor.TV;
                }

                return context != null && context.Resources.Configuration.SmallestScreenWidthDp >= 600 ? FormFactor.Tablet : FormFactor.Phone;
            }
        }

        public ConnectionType ConnectionType
        {
            get
            {
                lock (_lock)
                {
                    return _connectionType;
                }
            }
        }

        private void OnConnectivity(Intent intent)
        {
            var connected = !intent.GetBooleanExtra("noConnectivity", false);
            var now = !connected ? ConnectionType.None : intent.GetIntExtra("networkType", 1) == 0 ? ConnectionType.Mobile : ConnectionType.Wifi;
            ConnectionType old;
            lock (_lock)
            {
                old = _connectionType;
                _connectionType = now;
            }

            if (old != now)
            {
                onConnectionChanged?.Invoke(this, new OnConnectionTypeChangedEventArgs(old, now));
            }
        }

        private sealed class ConnectivityReceiver : BroadcastReceiver
        {
            private readonly PhxDroidPlatformProperties _properties;

            public ConnectivityReceiver(PhxDroidPlatformProperties properties)
            {
                _properties = properties;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                _properties.OnConnectivity(intent);
            }
        }
    }
}
