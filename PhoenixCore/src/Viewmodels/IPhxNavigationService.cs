namespace Phoenix.Core
{
    public partial interface IPhxNavigationService
    {
    }
}
