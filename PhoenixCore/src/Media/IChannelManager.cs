namespace Phoenix.Core
{
    public partial interface IChannelManager
    {
    }
}
