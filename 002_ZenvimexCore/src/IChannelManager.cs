using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Looks up the live channels of the setup bundle.
    /// </summary>
    public interface IChannelManager
    {
        System.Collections.Generic.List<Channel> Channels { get; }
        Channel GetChannelForAsset(AssetBase asset);
        Channel GetChannelWithChannelId(string channelId);
        Channel GetChannelWithChannelAssetId(string channelAssetId);
        Channel GetChannelWithCode(string code);
    }
}
