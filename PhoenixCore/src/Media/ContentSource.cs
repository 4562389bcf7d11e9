namespace Phoenix.Core
{
    public enum ContentSource
    {
    }
}
