namespace Phoenix.Core
{
    public class CastMedia
    {
    }
}
