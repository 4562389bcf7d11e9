namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Event types that can be emitted by IXSUClientSideAdAdapter implementations.
    /// </summary>
    public enum AdEvent
    {
        // Include the placeholder to guard against default definition
        Unknown,
        /// <summary>
        /// Members follow the order a pod plays out, from pod start through the quartiles to pod
        /// end. Tapped sits outside that sequence.
        /// </summary>
        AdPodStart,
        Loaded,
        ReadyToPlay,
        Failed,
        Started,
        FirstQuartile,
        Midpoint,
        ThirdQuartile,
        Finished,
        AdPodEnd,
        Tapped
    }
}
