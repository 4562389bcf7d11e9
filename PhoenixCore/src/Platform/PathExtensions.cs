namespace Phoenix.Core
{
    public partial class PathExtensions
    {
    }
}
