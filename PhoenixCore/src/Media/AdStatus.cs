namespace Phoenix.Core
{
    public enum AdStatus
    {
    }
}
