namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// Starts at 0 and does not share values with CarouselViewType, so the two are not
  /// interchangeable.
  /// </summary>
  public enum CarouselItemViewType
  {
    LandscapeImage,
    LandscapeImageDetail,
    LandscapeImageDurationDetail,
    LandscapeImageInlineDurationDetail,
    PortraitImage,
    PortraitImageDetail,
    PortraitImageDurationDetail,
    Header,
    IconTitle,
    LandscapeDetailSeeAll,
    PortraitDetailSeeAll,
    Recommendation,
  }
}
