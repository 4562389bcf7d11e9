namespace Phoenix.Core
{
    public partial interface IAppHeadendService
    {
    }
}
