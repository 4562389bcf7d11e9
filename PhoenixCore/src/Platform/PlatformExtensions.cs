namespace Phoenix.Core.IoC
{
    public partial class PlatformExtensions
    {
    }
}
