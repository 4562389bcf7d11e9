using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Published when an asset could not be played because the user has to sign in first.
    /// </summary>
    public class PlaybackFailedAuthRequiredMessage : MvxMessage
    {
        public PlaybackFailedAuthRequiredMessage(object sender, IAsset asset) : base(sender)
        {
            Asset = asset;
        }

        public IAsset Asset { get; private set; }
    }
}
