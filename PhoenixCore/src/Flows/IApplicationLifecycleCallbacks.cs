namespace Phoenix.Core
{
    public interface IApplicationLifecycleCallbacks
    {
    }
}
