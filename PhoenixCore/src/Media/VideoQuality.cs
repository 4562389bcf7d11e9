namespace Phoenix.Core
{
    public enum VideoQuality
    {
    }
}
