namespace Zenvimex.Play.Droid
{
  public enum CarouselViewType
  {
    /// <summary>
    /// Empty is 0 and is the only type the holder selector gives an empty holder.
    /// </summary>
    Empty = 0,
    Generic,
    LandscapeImage,
    LandscapeImageDetail,
    LandscapeImageDurationDetail,
    LandscapeImageInlineDurationDetail,
    PortraitImage,
    PortraitImageDetail,
    PortraitImageDurationDetail,
    Custom,
  }
}
