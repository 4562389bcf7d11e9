namespace Phoenix.Core
{
    /// <summary>
    /// Published on every change of the network connection type.
    /// </summary>
    public partial class ConnectionMessage : PhoenixMessage
    {
        public ConnectionMessage(object sender, ConnectionType oldConnectionType, ConnectionType newConnectionType)
            : base(sender)
        {
            OldConnectionType = oldConnectionType;
            NewConnectionType = newConnectionType;
        }

        public ConnectionType OldConnectionType { get; private set; }

        public ConnectionType NewConnectionType { get; private set; }
    }
}
