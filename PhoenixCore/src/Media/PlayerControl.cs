namespace Phoenix.Core
{
    public partial class PlayerControl
    {
    }
}
