using System;
using System.Threading.Tasks;
using Phoenix.Core;

namespace ChromecastLibrary
{
    /// <summary>
    /// The cast session with a receiver: its connection, the receiver's status and the media it
    /// plays. Events may come from any thread.
    /// </summary>
    public interface IChromeCastService
    {
        bool DebugLogging { get; set; }
        bool IsConnected { get; }
        CastDevice CurrentDevice { get; }
        PCLCastState CastState { get; }
        CastStatus Status { get; }
        CastMedia CurrentMedia { get; }

        /// <summary>
        /// Raised with true on connecting to a receiver and false on losing it.
        /// </summary>
        event EventHandler<bool> ConnectionChanged;
        event EventHandler<CastStatus> CastStatusChanged;
        event EventHandler<OnCastMediaChangedEventArgs> CastMediaContentChanged;

        /// <summary>Raised when receivers appear or go, or a session starts or ends.</summary>
        event EventHandler<PCLCastState> CastStateChanged;

        /// <summary>Starts following the app's cast context (its state and sessions).</summary>
        void Start();

        /// <summary>Follows the sessions again (after the app returns to the foreground).</summary>
        void ResumeSessionListener();

        /// <summary>
        /// Loads the media on the receiver; true once it plays, false on failure or when the
        /// timeout passes first.
        /// </summary>
        Task<bool> LoadMediaAsync(CastMedia media, TimeSpan timeout);
    }
}
