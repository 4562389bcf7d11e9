/*
 * Three ad pod kinds; default(MELVOTRAAdPodType) is PREROLL, since no placeholder member exists.
 */
namespace OBSAFEN.Core.Ads
{
    public enum MELVOTRAAdPodType
    {
      PREROLL,
      MIDROLL,
      POSTROLL
    }
}
