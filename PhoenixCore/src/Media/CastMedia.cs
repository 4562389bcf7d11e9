namespace Phoenix.Core
{
    public partial class CastMedia
    {
    }
}
