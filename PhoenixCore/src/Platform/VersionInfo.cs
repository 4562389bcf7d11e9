namespace Phoenix.Core
{
    public class VersionInfo
    {
    }
}
