// Stand-in for Xamarin.Android's Android.Net.ConnectivityManager and NetworkInfo: the network the
// device is connected through now. There is no network interface here: the host sets the connection
// (ConnectivityManager.SetActiveNetwork) and, as Android does, announces each change with a
// ConnectivityAction broadcast.
namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9,
    }

    /// <summary>
    /// One network the device is connected through.
    /// </summary>
    public partial class NetworkInfo : Java.Lang.Object
    {
        public NetworkInfo(ConnectivityType type)
        {
            Type = type;
        }

        public ConnectivityType Type { get; }

        public string TypeName => Type == ConnectivityType.Wifi ? "WIFI" : Type.ToString().ToUpperInvariant();

        public bool IsConnected => true;
    }

    /// <summary>
    /// The system's connectivity service (Context.ConnectivityService): the active network, null
    /// when the device has none.
    /// </summary>
    public partial class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        public const string ExtraNoConnectivity = "noConnectivity";

        public NetworkInfo ActiveNetworkInfo { get; private set; }

        /// <summary>
        /// The host's side: the device now connects through a network of the type, or through none
        /// (null); receivers of ConnectivityAction are told (ExtraNoConnectivity when there is none).
        /// </summary>
        public void SetActiveNetwork(ConnectivityType? type)
        {
            ActiveNetworkInfo = type == null ? null : new NetworkInfo(type.Value);
            var intent = new Android.Content.Intent(ConnectivityAction);
            intent.PutExtra(ExtraNoConnectivity, type == null);
            Android.App.ActivityThread.Current?.SendBroadcast(intent);
        }
    }
}
