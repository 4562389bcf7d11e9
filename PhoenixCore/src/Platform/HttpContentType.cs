namespace Phoenix.Core
{
    public partial class HttpContentType
    {
    }
}
