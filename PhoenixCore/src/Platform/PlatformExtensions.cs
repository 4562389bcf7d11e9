namespace Phoenix.Core.IoC
{
    public class PlatformExtensions
    {
    }
}
