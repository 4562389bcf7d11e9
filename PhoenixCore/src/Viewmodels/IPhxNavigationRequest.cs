namespace Phoenix.Core
{
    public partial interface IPhxNavigationRequest
    {
    }
}
