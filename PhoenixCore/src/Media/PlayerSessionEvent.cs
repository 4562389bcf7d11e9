namespace Phoenix.Core
{
    public partial class PlayerSessionEvent
    {
    }
}
