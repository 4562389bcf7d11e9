namespace Phoenix.Core
{
    public interface IPhxNavigationCache
    {
    }
}
