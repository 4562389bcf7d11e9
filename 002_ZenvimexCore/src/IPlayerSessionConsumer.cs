using System;
using System.Threading.Tasks;
using OBSAFEN.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Something that follows a playback session: the player view model hands it the player,
    /// then tells it of state changes, one-off events, seeks, ads, pauses and the end of the
    /// session.
    /// </summary>
    public interface IPlayerSessionConsumer
    {
        Task InitialiseAsync();
        void ApplyPlayerContext(IXSUPlayer player);
        void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info);
        void ConsumeSessionEvent(PlayerSessionEvent evt, IAsset assetInterface, PlaybackSessionInfo info);
        void ConsumeSeekStarted(TimeSpan target);
        void ConsumeSeekComplete(TimeSpan target, TimeSpan actual);
        void ConsumeAdStart(IAsset asset, PlaybackSessionInfo info);
        void ConsumeAdEnd(IAsset asset, PlaybackSessionInfo info);
        /// <summary>
        /// Whether the consumer also follows playback of downloaded files.
        /// </summary>
        bool SupportsOfflineAssets();
        void OnPause();
        void OnResume();
        void Cleanup();
    }
}
