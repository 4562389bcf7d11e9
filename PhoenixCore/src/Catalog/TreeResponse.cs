namespace Phoenix.Core
{
    public partial class TreeResponse
    {
    }
}
