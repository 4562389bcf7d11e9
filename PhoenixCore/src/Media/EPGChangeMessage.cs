namespace Phoenix.Core
{
    public class EPGChangeMessage
    {
    }
}
