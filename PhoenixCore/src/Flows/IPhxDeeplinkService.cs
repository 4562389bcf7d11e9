namespace Phoenix.Core
{
    public partial interface IPhxDeeplinkService
    {
    }
}
