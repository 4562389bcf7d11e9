using System;

namespace Phoenix.Core
{
    /// <summary>
    /// A session consumer that may hold a position the player still has to seek to, for example
    /// one chosen while the network was gone.
    /// </summary>
    public interface IPlayerPositionSessionConsumer : IPlayerSessionConsumer
    {
        /// <summary>
        /// The position to seek to, or null when none is pending. Cleared once applied.
        /// </summary>
        TimeSpan? PendingSeekPosition { get; set; }
    }
}
