using System;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Flags describing what a tile offers. The same flag is both shown (a button on the tile) and
    /// sent back as the action when that button is pressed, so the action names are aliases of the
    /// flags that show them.
    /// </summary>
    [Flags]
    public enum PhxCatalogItemMeta
    {
        None = 0,

        /// <summary>The tile stands for a whole collection ("see all").</summary>
        ShowAll = 1 << 0,
        SEE_ALL_ACTION = ShowAll,

        /// <summary>The tile has an info button; pressing it opens the details.</summary>
        InfoButton = 1 << 1,
        MoreInfo = InfoButton,
        DETAILS_ACTION = InfoButton,

        HalfInfoButton = 1 << 2,

        /// <summary>The asset is not part of the user's package.</summary>
        Lock = 1 << 3,
        NotEntitled = Lock,

        /// <summary>The tile has a play button; pressing it resumes playback.</summary>
        Play = 1 << 4,
        PLAY_ACTION = Play,

        PLAY_FROM_BEGINNING_ACTION = 1 << 5,

        /// <summary>The tile can play an inline preview.</summary>
        Preview = 1 << 6,

        /// <summary>The tile links to a full asset.</summary>
        AssetLink = 1 << 7,

        AddToWatchlist = 1 << 8
    }
}
