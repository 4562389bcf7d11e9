namespace Phoenix.Core
{
    public class EndLoginMessage
    {
    }
}
