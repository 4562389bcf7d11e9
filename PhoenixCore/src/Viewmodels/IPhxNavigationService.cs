namespace Phoenix.Core
{
    public interface IPhxNavigationService
    {
    }
}
