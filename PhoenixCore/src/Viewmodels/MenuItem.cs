namespace Phoenix.Core
{
    public class MenuItem
    {
    }
}
