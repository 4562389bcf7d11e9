namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Operations queued on the embedded player view; FULLSCREEN and EMBED carry the target holder.
    /// </summary>
    public enum PlayerViewOperationType
    {
        /// <summary>
        /// Forces a load of all the neccessary embedded player resources.
        /// </summary>
        LOAD,

        /// <summary>
        /// Releases the embedded player's resources.
        /// </summary>
        REMOVE,

        /// <summary>
        /// Forces a transition to fullscreen.
        /// </summary>
        FULLSCREEN,

        /// <summary>
        /// Forces a transition to window/content.
        /// </summary>
        EMBED
    }
}
