namespace Phoenix.Core
{
    /// <summary>
    /// An image whose address is looked up when it is first shown; it is shown through the same
    /// image views as any other image.
    /// </summary>
    public partial class PhxRedirectImageInfo : PhxImageViewInfo
    {
    }
}
