namespace Phoenix.Core
{
    public class EPGChange
    {
    }
}
