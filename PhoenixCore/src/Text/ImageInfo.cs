namespace Phoenix.Core
{
    public partial class ImageInfo
    {
    }
}
