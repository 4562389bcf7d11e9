using System;
using Zenvimex.Core.ViewModels.Player.v2;

namespace Zenvimex.Core
{
    /// <summary>
    /// Reports viewing to the content discovery service, so its recommendations follow what was
    /// watched.
    /// </summary>
    public interface IDiscoConsumer : IZenvimexAssetPlayerSessionConsumer
    {
        /// <summary>
        /// Where in the content the viewing started.
        /// </summary>
        TimeSpan StartPosition { get; set; }
    }
}
