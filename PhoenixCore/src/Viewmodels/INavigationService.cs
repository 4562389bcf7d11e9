namespace Phoenix.Core
{
    public interface INavigationService
    {
    }
}
