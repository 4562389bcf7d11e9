namespace Phoenix.Core
{
    public class PlayerType
    {
    }
}
