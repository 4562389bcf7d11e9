namespace Phoenix.Core
{
    public class PhxColorResource
    {
    }
}
