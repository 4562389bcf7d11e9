using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The media on the cast receiver changed; Media is null when it was unloaded.
    /// </summary>
    public class OnCastMediaChangedEventArgs : EventArgs
    {
        public OnCastMediaChangedEventArgs(CastMedia media)
        {
            Media = media;
        }

        public CastMedia Media { get; private set; }
    }
}
