using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MvvmCross.Core.ViewModels;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// A region of the player's UI and the controls placed in it, in order.
    /// </summary>
    public class PlayerUIRegion : MvxNotifyPropertyChanged
    {
        private bool _regionVisible = true;

        public PlayerUIRegion(PlayerUIRegionType regionType)
        {
            RegionType = regionType;
            Components = new ObservableCollection<PlayerControl>();
        }

        public PlayerUIRegionType RegionType { get; private set; }
        public ObservableCollection<PlayerControl> Components { get; private set; }

        public bool RegionVisible
        {
            get { return _regionVisible; }
            set
            {
                if (SetProperty(ref _regionVisible, value))
                {
                    RaisePropertyChanged(nameof(Visible));
                }
            }
        }

        /// <summary>
        /// Another name for RegionVisible.
        /// </summary>
        public bool Visible
        {
            get { return RegionVisible; }
            set { RegionVisible = value; }
        }
    }

    /// <summary>
    /// The player's UI: its regions (top bar, centre, centre HUD, bottom bar, message overlay,
    /// click-through overlay, right bar), each with its controls. Enumerates the regions in that order.
    /// </summary>
    public class PlayerUIConfig : IEnumerable<PlayerUIRegion>
    {
        public PlayerUIConfig()
        {
            TopBar = new PlayerUIRegion(PlayerUIRegionType.TOP_BAR);
            CenterBar = new PlayerUIRegion(PlayerUIRegionType.CENTER_BAR);
            CenterHUD = new PlayerUIRegion(PlayerUIRegionType.CENTER_HUD);
            BottomBar = new PlayerUIRegion(PlayerUIRegionType.BOTTOM_BAR);
            MessageOverlay = new PlayerUIRegion(PlayerUIRegionType.MESSAGE_OVERLAY);
            Clickthrough = new PlayerUIRegion(PlayerUIRegionType.CLICKTHROUGH_OVERLAY);
            RightBar = new PlayerUIRegion(PlayerUIRegionType.RightBar);
        }

        public PlayerUIRegion TopBar { get; private set; }
        public PlayerUIRegion CenterBar { get; private set; }
        public PlayerUIRegion CenterHUD { get; private set; }
        public PlayerUIRegion BottomBar { get; private set; }
        public PlayerUIRegion MessageOverlay { get; private set; }
        public PlayerUIRegion Clickthrough { get; private set; }
        public PlayerUIRegion RightBar { get; private set; }

        /// <summary>
        /// The first control of the type in any region, or null.
        /// </summary>
        public PlayerControl ControlOfType(PlayerControlType type)
        {
            foreach (var region in this)
            {
                foreach (var control in region.Components)
                {
                    if (control.Type == type)
                    {
                        return control;
                    }
                }
            }

            return null;
        }

        public IEnumerator<PlayerUIRegion> GetEnumerator()
        {
            yield return TopBar;
            yield return CenterBar;
            yield return CenterHUD;
            yield return BottomBar;
            yield return MessageOverlay;
            yield return Clickthrough;
            yield return RightBar;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
