namespace ChromecastLibrary
{
    public enum CastStatus
    {
    }
}
