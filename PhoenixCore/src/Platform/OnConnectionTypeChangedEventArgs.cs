using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Raised by <see cref="IPlatformProperties.onConnectionChanged"/> when the device moves
    /// from one kind of network to another.
    /// </summary>
    public partial class OnConnectionTypeChangedEventArgs : EventArgs
    {
        public OnConnectionTypeChangedEventArgs(ConnectionType oldConnectionType, ConnectionType newConnectionType)
        {
            OldConnectionType = oldConnectionType;
            NewConnectionType = newConnectionType;
        }

        public ConnectionType OldConnectionType { get; private set; }

        public ConnectionType NewConnectionType { get; private set; }
    }
}
