namespace Phoenix.Core
{
    public partial interface IPlayerPositionSessionConsumer
    {
    }
}
