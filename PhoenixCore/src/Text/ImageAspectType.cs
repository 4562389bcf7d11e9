namespace Phoenix.Core
{
    public partial class ImageAspectType
    {
    }
}
