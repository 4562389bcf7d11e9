namespace Phoenix.Core
{
    public interface IChannelManager
    {
    }
}
