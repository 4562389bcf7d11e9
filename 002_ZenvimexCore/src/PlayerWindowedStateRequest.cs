namespace Zenvimex.Core
{
    /// <summary>
    /// A request to change the inline player's window state: a forced toggle from a button, or a
    /// passive change that follows the device orientation.
    /// </summary>
    public partial class PlayerWindowedStateRequest
    {
        public PlayerWindowedState TargetState { get; private set; }
        public bool Forced { get; private set; }

        PlayerWindowedStateRequest(PlayerWindowedState targetState, bool forced)
        {
            TargetState = targetState;
            Forced = forced;
        }

        /// <summary>
        /// Toggle whatever the current state is.
        /// </summary>
        public static PlayerWindowedStateRequest ForcedToggle()
        {
            return new PlayerWindowedStateRequest(PlayerWindowedState.UNDEFINED, true);
        }

        public static PlayerWindowedStateRequest PassiveFullscreen()
        {
            return new PlayerWindowedStateRequest(PlayerWindowedState.FULLSCREEN, false);
        }

        public static PlayerWindowedStateRequest PassiveEmbedded()
        {
            return new PlayerWindowedStateRequest(PlayerWindowedState.EMBEDDED, false);
        }
    }
}
