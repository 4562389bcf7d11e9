namespace Phoenix.Core
{
    public partial class EPGChangeMessage
    {
    }
}
