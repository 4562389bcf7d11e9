namespace Phoenix.Core
{
    public partial interface INavigationService
    {
    }
}
