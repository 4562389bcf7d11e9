namespace Phoenix.Core
{
    public partial interface IApplicationLifecycleCallbacks
    {
    }
}
