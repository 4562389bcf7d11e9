namespace Phoenix.Core
{
    public class HttpContentType
    {
    }
}
