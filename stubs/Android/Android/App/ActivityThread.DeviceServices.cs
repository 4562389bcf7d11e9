// Stand-in only: the system side of the process (continued): services that the device itself
// offers (another process's, such as the TV's recommendations service), which an app binds by
// their action as it binds its own.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        readonly Dictionary<string, IBinder> _deviceServices = new Dictionary<string, IBinder>();
        readonly List<IServiceConnection> _deviceConnections = new List<IServiceConnection>();

        /// <summary>The device offers a service under this action; a bind by the action gets its binder.</summary>
        public void OfferService(string action, IBinder binder)
        {
            _deviceServices[action] = binder;
        }

        /// <summary>Binds a service of the device by the intent's action; false when the device offers none.</summary>
        bool BindDeviceService(Intent intent, IServiceConnection connection)
        {
            if (intent.Action == null || !_deviceServices.TryGetValue(intent.Action, out var binder))
            {
                return false;
            }

            _deviceConnections.Add(connection);
            _handler.Post(() =>
            {
                if (_deviceConnections.Contains(connection))
                {
                    connection.OnServiceConnected(new ComponentName(intent.Package, intent.Action), binder);
                }
            });
            return true;
        }

        /// <summary>Ends a connection to a device service; false when the connection is not one.</summary>
        bool UnbindDeviceService(IServiceConnection connection)
        {
            return _deviceConnections.Remove(connection);
        }
    }
}
