namespace Phoenix.Core
{
    public interface IPhxNavigationContext
    {
    }
}
