namespace Phoenix.Core
{
    public interface ICacheService
    {
    }
}
