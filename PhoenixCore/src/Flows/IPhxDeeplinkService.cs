namespace Phoenix.Core
{
    public interface IPhxDeeplinkService
    {
    }
}
