namespace Phoenix.Core
{
    public interface IAppCopyManager
    {
    }
}
