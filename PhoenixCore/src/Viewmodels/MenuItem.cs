namespace Phoenix.Core
{
    public partial class MenuItem
    {
    }
}
