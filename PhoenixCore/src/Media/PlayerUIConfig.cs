namespace Phoenix.Core
{
    public class PlayerUIConfig
    {
    }
}
