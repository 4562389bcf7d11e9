namespace Phoenix.Core
{
    public partial class PhxImageLoader
    {
    }
}
