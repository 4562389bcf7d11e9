namespace Phoenix.Core
{
    public enum NetworkConnectionType
    {
    }
}
