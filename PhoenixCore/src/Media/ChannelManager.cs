namespace Phoenix.Core
{
    public class ChannelManager
    {
    }
}
