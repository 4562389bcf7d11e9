using System;
using OBSAFEN.Core;

namespace OBSAFEN.Droid
{
    /// <summary>
    /// An Android player that tells when the system, rather than the user, starts a seek (to the
    /// position in the event), so the player view can show it.
    /// </summary>
    public interface IXSUAndroidPlayer : IXSUPlayer
    {
        event EventHandler<TimeSpan> SystemSeekStart;
    }
}
