using MvvmCross.Core.ViewModels;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// One control of the player's UI. The view shows or hides it and enables it as Visible and
    /// Enabled change.
    /// </summary>
    public class PlayerControl : MvxNotifyPropertyChanged
    {
        private PlayerControlType _type;
        private bool _visible;
        private bool _enabled;

        public PlayerControlType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }
    }
}
