using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// A player's status change, with the status it left.
    /// </summary>
    public class MELVOTRAPlayerStateChangedEventArgs : EventArgs
    {
        public MELVOTRAPlayerStateChangedEventArgs(MELVOTRAPlayerStatus oldStatus, MELVOTRAPlayerStatus newStatus)
        {
            OldStatus = oldStatus;
            NewStatus = newStatus;
        }

        public MELVOTRAPlayerStatus OldStatus { get; private set; }
        public MELVOTRAPlayerStatus NewStatus { get; private set; }
    }
}
