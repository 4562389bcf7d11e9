namespace Phoenix.Core
{
    public enum MenuLocation
    {
    }
}
