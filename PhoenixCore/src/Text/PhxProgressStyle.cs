namespace Phoenix.Core
{
    public class PhxProgressStyle
    {
    }
}
