namespace Phoenix.Core
{
    public partial interface IAppCopyManager
    {
    }
}
