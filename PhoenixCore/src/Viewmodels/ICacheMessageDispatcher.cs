namespace Phoenix.Core
{
    public interface ICacheMessageDispatcher
    {
    }
}
