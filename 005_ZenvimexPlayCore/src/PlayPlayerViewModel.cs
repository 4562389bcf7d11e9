/*
 * View model for a player screen that extends the shared player with a back-only toolbar, a
 * control layout chosen by the current player behaviour, and a reaction to cast connections.
 * FillUIAsync queues its work on a background thread: it runs the base fill, loads the toolbar,
 * parses the requested behaviour and subscribes to or unsubscribes from the cast service's
 * connection event. When that event reports a connection, the handler moves to the main thread and
 * hands the current asset to the media flow worker. Cleanup detaches the handler before the base
 * cleanup runs.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Play.Core
{
    public class PlayPlayerViewModel : GoPlayerViewModel
    {
        /// <summary>
        /// Injected cast service whose connection event this view model subscribes to in
        /// FillUIAsync and unsubscribes from in Cleanup.
        /// </summary>
        private readonly ICastService CastService;

        public PlayPlayerViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAuthenticationSession authSession, ITimeService timeService, IFormattedTextFactory formattedTextFactory, IMvxMessenger messageHub, ICastService castService) : base(apiService, copySetter, platformProperties, authSession, timeService, formattedTextFactory, messageHub)
        {
            CastService = castService;  
        }

        protected async override Task FillUIAsync(IDictionary<string, string> data)
        {
            // Nothing in this method awaits the queued action, so all of the steps below run
            // inside the background action rather than as part of the returned task.
            Mvx.Resolve<IPhxBackgroundThreadDispatcher>().RequestBackgroundThreadAction(async () =>
            {
                await base.FillUIAsync(data);

                // Toolbar (backbutton) item
                this.ToolBarMenuItems = (from m in (await Mvx.Resolve<IZenvimexAPIService>().FetchMenuItems(MenuLocation.MY_QUEUE)).FilterByEntitlements()
                                         where m.MenuItemId == MenuItemIdentifier.BACK
                                         select m).ToList();

                // Work out the player behavoiur
                PlayerBehaviour behaviour = PlayerBehaviour.LinearStart;
                // Missing key keeps LinearStart, a parseable value such as "ResumePlayback" is
                // used as given, and any unparseable value falls back to ResumePlayback.
                // Enum.TryParse is case-sensitive here and also accepts numeric strings.
                if (data.ContainsKey("behaviour"))
                {
                    PlayerBehaviour pb;
                    if (Enum.TryParse<PlayerBehaviour>(data["behaviour"], out pb))
                    {
                        behaviour = pb;
                    }
                    else
                    {
                        behaviour = PlayerBehaviour.ResumePlayback;
                    }
                }

                // Setup casting monitoring - in case the user has cast prior to starting musicvod
                // we may want to stop this and start linear
                if (behaviour == PlayerBehaviour.ResumePlayback)
                {
                    // Only for musicvod
                    CastService.CastConnectionChanged -= CastService_CastConnectionChanged;
                    // Removing the handler before adding it keeps a single subscription if
                    // FillUIAsync runs more than once, so each connection event calls the handler
                    // only once.
                    CastService.CastConnectionChanged += CastService_CastConnectionChanged;
                }
                else
                {
                    // Detaches any handler left from an earlier ResumePlayback fill, so other
                    // behaviours ignore cast connections.
                    CastService.CastConnectionChanged -= CastService_CastConnectionChanged;
                }

            });
        }

        /// <summary>
        /// Creates the definition for the user interface components of the player.
        /// </summary>
        /// <returns>An instance of a PlayerUIConfig which holds the definition.</returns>
        protected override PlayerUIConfig CreateUIDefinition(bool isFullscreen)
        {
            // Generates specific controls for this player
            PlayerUIConfig definition = new PlayerUIConfig();

            // TopBar & bottom bar components depend upon playerbehaviour
            if (CurrentPlayerBehaviour == PlayerBehaviour.ResumePlayback)
            {
                // Top bar - components
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.BackButton, Visible = true, Enabled = true });
                // In ResumePlayback the top bar is visible whatever isFullscreen is and gains a
                // MarkButton; the other branch ties visibility to isFullscreen and has no
                // MarkButton.
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.ConnectedDevice, Visible = true, Enabled = true });
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.ShowButton, Visible = true, Enabled = true });
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.MarkButton, Visible = true, Enabled = true });
            }
            else
            {
                // Top bar - components
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.BackButton, Visible = isFullscreen, Enabled = true });
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.ConnectedDevice, Visible = isFullscreen, Enabled = true });
                definition.TopBar.Components.Add(new PlayerControl() { Type = PlayerControlType.ShowButton, Visible = isFullscreen, Enabled = true });
            }

            // Center hud
            definition.CenterHUD.Components.Clear();
            definition.CenterHUD.Components.Add(new PlayerControl() { Type = PlayerControlType.PlayPause, Visible = true, Enabled = true });

            // Bottom bar
            definition.BottomBar.Components.Clear();
            definition.BottomBar.Components.Add(new PlayerControl() { Type = PlayerControlType.Scrubber, Visible = true, Enabled = true });
            // Only LinearStart gets the add-to-queue button, so ResumePlayback and any other
            // behaviour show just the scrubber.
            if (CurrentPlayerBehaviour == PlayerBehaviour.LinearStart)
            {
                // The add tq button is at the end of the scrub on the right for linear
                definition.BottomBar.Components.Add(new PlayerControl() { Type = PlayerControlType.BottomBarAddToQueue, Visible = true, Enabled = true });
            }

            // Message overlay
            definition.MessageOverlay.Components.Clear();
            // The overlay is defined hidden but enabled, so it is placed in the layout without
            // being shown at first.
            definition.MessageOverlay.Components.Add(new PlayerControl() { Type = PlayerControlType.MessageOverlay, Visible = false, Enabled = true });

            // return the definition
            return definition;
        }

        /// <summary>
        /// The bool argument is the new connection state; only a change to connected (true)
        /// triggers work, and a disconnect is ignored.
        /// </summary>
        private void CastService_CastConnectionChanged(object sender, bool e)
        {
            if (e)
            {
                // The asset and player are checked on the main thread, and the player is checked
                // again after the await because it may be null by the time the flow finishes.
                PhxTask.RunOnMainThread(async () =>
                {
                    if (this.Asset != null)
                    {
                        // Something is playing start the vod but don't resume
                        if (this.Player != null)
                        {
                            this.Player.Pause();
                        }
                        // Local playback stays paused while the flow runs; a failed flow resumes
                        // it, a successful one stops the player.
                        IFlowReceipt receipt = await Mvx.Resolve<IMediaFlowWorker>().WithAsset(this.Asset).ExecuteAsync();
                        if (this.Player != null)
                        {
                            if (!receipt.Success)
                            {
                                this.Player.Resume();
                            }
                            else
                            {
                                ProcessPlayerStopped();
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Detaching the handler first stops the cast service from calling into this view model
        /// after cleanup and from keeping it referenced through the delegate.
        /// </summary>
        public override void Cleanup()
        {
            if (CastService != null)
            {
                CastService.CastConnectionChanged -= CastService_CastConnectionChanged;
            }
            base.Cleanup();
        }
    }
}
