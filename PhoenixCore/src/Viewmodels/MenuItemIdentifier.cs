namespace Phoenix.Core
{
    public enum MenuItemIdentifier
    {
    }
}
