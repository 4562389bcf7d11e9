namespace Phoenix.Core
{
    public interface IPhxNavigationRequest
    {
    }
}
