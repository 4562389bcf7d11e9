namespace Phoenix.Core
{
    public class TreeResponse
    {
    }
}
