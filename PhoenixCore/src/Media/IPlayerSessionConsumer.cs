namespace Phoenix.Core
{
    public interface IPlayerSessionConsumer
    {
    }
}
