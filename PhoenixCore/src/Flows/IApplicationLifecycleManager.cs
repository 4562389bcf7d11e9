namespace Phoenix.Core
{
    public partial interface IApplicationLifecycleManager
    {
    }
}
