namespace Phoenix.Core
{
    public class CastContentType
    {
    }
}
