namespace Phoenix.Core
{
    public enum ConnectionType
    {
    }
}
