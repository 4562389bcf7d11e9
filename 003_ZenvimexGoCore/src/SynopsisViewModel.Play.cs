using System.ComponentModel;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// What the TV's synopsis asks of the page: why the asset may not be watched, the main action
    /// and how many actions are offered, and the episode chosen in its episode list.
    /// </summary>
    public partial class SynopsisViewModel
    {
        int _selectedEpisodeIndex = -1;
        MvxCommand<int> _selectEpisodeCommand;

        /// <summary>Not entitled while the asset is locked, else not blocked.</summary>
        public ContentBlockedState BlockedState => IsLocked ? ContentBlockedState.NotEntitledNeedsSubscription : ContentBlockedState.NotBlocked;

        /// <summary>The main action: upgrade for a locked asset, watch (a channel or an asset), else back.</summary>
        public SynopsisActionType ActionOutlet
        {
            get
            {
                if (IsLocked)
                {
                    return SynopsisActionType.UPGRADE_NOW;
                }

                if (!ShowWatchNowButton)
                {
                    return SynopsisActionType.BACK;
                }

                return AssetBase.ContentType == ContentItemType.Channel ? SynopsisActionType.WATCH_CHANNEL : SynopsisActionType.WATCH_ASSET;
            }
        }

        /// <summary>The action buttons shown: watch now, watchlist, the episode's show.</summary>
        public int ActionCount => (ShowWatchNowButton ? 1 : 0) + (ShowWatchListButton ? 1 : 0) + (ShowAlternateShowButton ? 1 : 0);

        /// <summary>The position of the episode chosen in the episode list; -1 for none.</summary>
        public int SelectedEpisodeIndex
        {
            get { return _selectedEpisodeIndex; }
            private set { SetProperty(ref _selectedEpisodeIndex, value); }
        }

        public MvxCommand<int> SelectEpisodeCommand
        {
            get { return _selectEpisodeCommand ?? (_selectEpisodeCommand = new MvxCommand<int>(index => SelectedEpisodeIndex = index)); }
        }

        public override void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            base.RaisePropertyChanged(changedArgs);
            if (changedArgs.PropertyName == nameof(IsLocked))
            {
                base.RaisePropertyChanged(new PropertyChangedEventArgs(nameof(BlockedState)));
                base.RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ActionOutlet)));
            }
            else if (changedArgs.PropertyName == nameof(AssetBase))
            {
                base.RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ActionOutlet)));
                base.RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ActionCount)));
            }
        }
    }
}
