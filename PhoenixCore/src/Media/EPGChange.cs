namespace Phoenix.Core
{
    public partial class EPGChange
    {
    }
}
