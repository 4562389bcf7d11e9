namespace OBSAFEN.Core.Ads
{
  /// <summary>
  /// This adds loading, playback control and view attachment to the shared ad state and AdEvent of
  /// the base interface.
  /// </summary>
  public interface IXSUVideoAdAdapter : IXSUClientSideAdAdapter
  {
    /// <summary>
    /// Initialise the ad player adapter. The method should
    /// allow the adapter to be reused.
    /// </summary>
    void InitialiseIfRequired();

    /// <summary>
    /// This is the counterpart to InitialiseIfRequired. Because the adapter may be reused, it
    /// should leave the adapter able to be initialised again.
    /// </summary>
    void PrepareForFinalise();

    /// <summary>
    /// Request the ad player adapter to load ad from a VAST XML response from an ad server.
    /// </summary>
    /// <param name="vmapResponse">VMAP response.</param>
    void LoadAd(string vmapResponse);

    /// <summary>
    /// Attach an AdViewPlayerContext to the implementation.
    /// </summary>
    /// <param name="adViewPlayerContext">An object that wraps implementation-specific view that will be used when drawing the ads.</param>
    void AttachPlayer(AdViewPlayerContext adViewPlayerContext);

    /// <summary>
    /// Inform the implementation to release the player context. It should
    /// remove itself as an observer for media events and also all event listeners.
    /// </summary>
    void DetachPlayer();

    /// <summary>
    /// Request the implementation to pause the ad if it is playing.
    /// </summary>
    void PauseAd();

    /// <summary>
    /// Request the implementation to resume the ad if it is currently paused.
    /// </summary>
    void ResumeAd();

    /// <summary>
    /// Request the implementation to stop the ad (if it is playing) and release resources.
    /// </summary>
    void StopAd();

    /// <summary>
    /// Get the status of the ad player solution.
    /// </summary>
    /// <value>MELVOTRAPlayerStatus object.</value>
    MELVOTRAPlayerStatus AdPlayerStatus { get; }
  }
}
