namespace Phoenix.Core
{
    public class PlayerSessionEvent
    {
    }
}
