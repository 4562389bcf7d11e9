namespace Phoenix.Core
{
    public partial interface IPhxNavigationCache
    {
    }
}
