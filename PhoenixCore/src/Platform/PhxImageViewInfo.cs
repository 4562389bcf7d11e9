namespace Phoenix.Core
{
    public partial class PhxImageViewInfo
    {
    }
}
