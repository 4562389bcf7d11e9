namespace Phoenix.Core
{
    public partial class ImageSourceType
    {
    }
}
