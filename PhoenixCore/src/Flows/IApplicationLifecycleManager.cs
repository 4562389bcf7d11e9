namespace Phoenix.Core
{
    public interface IApplicationLifecycleManager
    {
    }
}
