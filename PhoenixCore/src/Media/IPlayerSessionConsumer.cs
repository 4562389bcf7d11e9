namespace Phoenix.Core
{
    public partial interface IPlayerSessionConsumer
    {
    }
}
