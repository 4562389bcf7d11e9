namespace Phoenix.Core
{
    public enum HeaderDisplayMode
    {
    }
}
