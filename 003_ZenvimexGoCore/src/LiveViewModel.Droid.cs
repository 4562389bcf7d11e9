using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>What changed the live channel: nothing yet, or the user playing one.</summary>
    public enum IntentSource
    {
        None,
        PlayIcon
    }

    public partial class LiveViewModel
    {
        IntentSource _channelChangeIntentSource;
        bool _pushMessageActive;
        bool _viewTransitioning;

        /// <summary>What made the selected channel the selected one.</summary>
        public IntentSource ChannelChangeIntentSource
        {
            get { return _channelChangeIntentSource; }
            private set { SetProperty(ref _channelChangeIntentSource, value); }
        }

        /// <summary>True when the selected channel is what the cast device plays now.</summary>
        public bool IsCastingAssetAlready
        {
            get
            {
                return SelectedItem?.Identifier.Asset != null
                    && Mvx.TryResolve(out ICastService cast)
                    && cast.IsConnected
                    && cast.IsAssetEqualToCurrentCastMedia(SelectedItem.Identifier.Asset);
            }
        }

        /// <summary>True while a push message shows over the screen.</summary>
        public bool PushMessageActive
        {
            get { return _pushMessageActive; }
            set { SetProperty(ref _pushMessageActive, value); }
        }

        /// <summary>True while the view moves the player between its place and full screen.</summary>
        public bool ViewTransitioning
        {
            get { return _viewTransitioning; }
            set { SetProperty(ref _viewTransitioning, value); }
        }
    }
}
