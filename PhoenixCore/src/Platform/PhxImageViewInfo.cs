namespace Phoenix.Core
{
    public class PhxImageViewInfo
    {
    }
}
