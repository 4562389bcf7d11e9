namespace Phoenix.Core
{
    public class PathExtensions
    {
    }
}
