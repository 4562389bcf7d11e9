/*
 * Adapts the player view model for an embedded player. Controls count as visible only while the
 * player is full screen. Leaving full screen clears the stored controls flag and hides both bars.
 * The next asset is dropped when the config is set, player status changes are re-raised through a
 * public event, and the playback timeout counter is left unset.
 */
using Zenvimex.API.Authentication;
using OBSAFEN.Core;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using System;
using MvvmCross.Platform;

namespace Zenvimex.Core
{
    public class EmbeddedPlayerViewModel : PlayerViewModel
    {
        public override bool AreControlsVisible
        {
            // The getter combines both flags, so outside full screen it reports false even when
            // the base value is true.
            get { return base.AreControlsVisible && this.IsPresentedFullScreen; }
            set { base.AreControlsVisible = value; }
        }

        public override bool IsPresentedFullScreen
        {
            get { return base.IsPresentedFullScreen; }
            set
            {
                //When changing from fullscreen to non-fullscreen.
                if (value == false && IsPresentedFullScreen == true)
                {
                    // Clearing the base flag on leaving full screen means that re-entering full
                    // screen shows no controls until something sets the flag again.
                    AreControlsVisible = false;
                }

                base.IsPresentedFullScreen = value;

                // Both bar regions follow the full-screen value read back after assignment, so the
                // getter's result, not the raw argument, decides visibility.
                PlayerUI.BottomBar.RegionVisible = IsPresentedFullScreen;
                PlayerUI.TopBar.RegionVisible = IsPresentedFullScreen;
            }
        }

        /// <summary>
        /// Subscribers receive the player's status at the moment of the change.
        /// </summary>
        public event EventHandler<MvxValueEventArgs<MELVOTRAPlayerStatus>> PlayerStatusChanged;

        public EmbeddedPlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory, IMvxMessenger messageHub, IApplicationSettings applicationSettings, IPhxBehaviours phxBehaviours, IXSUAdStreamPositionConverter streamPositionConverter) : base(apiService, copySetter, platformProperties, authSession, timeService, formattedTextFactory, messageHub, applicationSettings, phxBehaviours, streamPositionConverter)
        {
        }

        protected override void OnPlayerConfigSet()
        {
            //Embedded player doesn't support next asset playback
            _config.NextAsset = null;

            // The next asset is cleared before the base runs, so the base handling sees no next
            // asset.
            base.OnPlayerConfigSet();
        }

        protected override void OnPlayerStatusChanged()
        {
            if (this.Player != null)
            {
                // Nothing is raised while no player exists.
                PlayerStatusChanged.Raise(this, this.Player.Status);
            }
        }

        /// <summary>
        /// The same layout is built whether or not full screen is requested. The progress bar is
        /// visible but disabled, and closed captions are present but hidden and disabled.
        /// </summary>
        protected override PlayerUIConfig CreateUIDefinition(bool isFullscreen)
        {
            // UI is configured differently for different devices
            PlayerUIConfig config = new PlayerUIConfig();

            // Top bar
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.VolumeControl, Visible = true, Enabled = true });
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.Zoom, Visible = true, Enabled = true });
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.Title, Visible = true, Enabled = true });
            config.TopBar.Components.Add(new PlayerControl { Type = PlayerControlType.Close, Visible = true, Enabled = true });

            // Bottom bar
            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.ProgressBar, Visible = true, Enabled = false });
            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.ClosedCaptionBtn, Visible = false, Enabled = false });
            config.BottomBar.Components.Add(new PlayerControl { Type = PlayerControlType.FullscreenToggle, Visible = true, Enabled = true });

            // hide controls at cold start - controls will be shown once control visiblity changed event is triggered
            config.BottomBar.RegionVisible = false;
            // Both regions start hidden. The full-screen setter later sets them to match the
            // screen mode.
            config.TopBar.RegionVisible = false;

            return config;
        }

        protected override void CloseCommandExecute()
        {
            // Controls are hidden before the shared close path runs.
            AreControlsVisible = false;

            CommonClose();
        }

        //Don't timeout
        protected override void SetupPlaybackTimeoutCounter()
        {
        }
    }
}
