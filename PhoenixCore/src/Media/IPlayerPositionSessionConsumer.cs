namespace Phoenix.Core
{
    public interface IPlayerPositionSessionConsumer
    {
    }
}
