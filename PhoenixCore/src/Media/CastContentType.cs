namespace Phoenix.Core
{
    public partial class CastContentType
    {
    }
}
