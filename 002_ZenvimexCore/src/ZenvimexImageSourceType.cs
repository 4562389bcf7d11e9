namespace Zenvimex.Core
{
    /// <summary>
    /// Image source values passed to ZenvimexImageSource. LOCAL_FILE marks an image shipped with the
    /// app (placeholders), which is loaded by name and never sized through the image server.
    /// </summary>
    public class ZenvimexImageSourceType
    {
        public const int LOCAL_FILE = ZenvimexImageSource.LOCAL_SOURCE;
    }
}
