namespace Phoenix.Core
{
    /// <summary>
    /// The shape an image is cropped or requested in. Landscape and Portrait are the same values
    /// as LANDSCAPE and PORTRAIT under the names some callers use.
    /// </summary>
    public enum ImageAspectType
    {
        ORIGINAL,
        LANDSCAPE,
        PORTRAIT,
        BILLBOARD,
        Landscape = LANDSCAPE,
        Portrait = PORTRAIT
    }
}
