namespace Phoenix.Core
{
    public interface IAppHeadendService
    {
    }
}
