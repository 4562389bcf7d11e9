using System;

namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Interface for client-side ad playback solutions.
    /// </summary>
    public interface IXSUClientSideAdAdapter
    {
      /// <summary>
      /// This is read-only state that callers can poll between AdEvent notifications instead of
      /// tracking every event themselves.
      /// </summary>
      bool IsAdActive { get; }
      bool AdsPending { get; }
      MELVOTRAAdPodInfo CurrentAd { get; }

      /// <summary>
      /// Common event kind that all client-side playback solutions can broadcast.
      /// </summary>
      /// <value>Broadcasts AdEvents kinds.</value>
      event EventHandler<AdEventArgs> AdEvent;
    }
}
