namespace Phoenix.Core
{
    public interface IPlatformProperties
    {
    }
}
