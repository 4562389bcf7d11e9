namespace Phoenix.Core
{
    public partial class ChannelManager
    {
    }
}
