namespace Phoenix.Core
{
    public partial interface IAppService
    {
    }
}
