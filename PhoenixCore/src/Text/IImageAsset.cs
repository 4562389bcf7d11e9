namespace Phoenix.Core
{
    /// <summary>
    /// An item with artwork in several shapes. Image is the one to show by default for the item's
    /// kind; DefaultImage is the headend's generic image.
    /// </summary>
    public partial interface IImageAsset
    {
        ImageInfo Image { get; set; }

        ImageInfo PortraitImage { get; set; }

        ImageInfo LandscapeImage { get; set; }

        ImageInfo WidescreenImage { get; set; }

        ImageInfo DefaultImage { get; set; }
    }
}
