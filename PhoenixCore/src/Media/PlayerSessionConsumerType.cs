using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Which session consumers a player creates; sent between view models as an integer mask.
    /// Catalogue and Promotion mark a tile's preview; All is a full player's.
    /// </summary>
    [Flags]
    public enum PlayerSessionConsumerType
    {
        None = 0,
        Catalogue = 1 << 0,
        Promotion = 1 << 1,
        Analytics = 1 << 2,
        DeviceManagement = 1 << 3,
        ContinueWatching = 1 << 4,
        All = Analytics | DeviceManagement | ContinueWatching
    }
}
