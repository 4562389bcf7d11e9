namespace Phoenix.Core
{
    public enum PhxContentItemType
    {
    }
}
