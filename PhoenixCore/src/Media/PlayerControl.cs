namespace Phoenix.Core
{
    public class PlayerControl
    {
    }
}
