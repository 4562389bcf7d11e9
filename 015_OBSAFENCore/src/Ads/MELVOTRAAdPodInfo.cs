namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Describes the ad pod that an ad adapter is playing.
    /// </summary>
    public class MELVOTRAAdPodInfo
    {
        public MELVOTRAAdPodType PodType { get; set; }
    }
}
