using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// Creates the player registered for a stream type.
    /// </summary>
    public interface IXSUPlayerFactory
    {
        void RegisterPlayer(MELVOTRAStreamType streamType, Type playerType);
        bool CanPlay(MELVOTRAStreamType streamType);

        /// <summary>
        /// A new player for the stream type with the bundle applied; null when no player is
        /// registered for it.
        /// </summary>
        TPlayer ResolvePlayer<TPlayer>(MELVOTRAStreamType streamType, IXSUPlayerBundle bundle) where TPlayer : class, IXSUPlayer;
    }
}
