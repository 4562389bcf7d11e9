namespace Phoenix.Core
{
    public interface IAppDomainWrapper
    {
    }
}
