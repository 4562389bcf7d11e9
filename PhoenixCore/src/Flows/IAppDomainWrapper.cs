namespace Phoenix.Core
{
    public partial interface IAppDomainWrapper
    {
    }
}
