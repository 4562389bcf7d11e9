namespace Phoenix.Core
{
    public partial class VersionInfo
    {
    }
}
