namespace Phoenix.Core
{
    public partial class PlayerUIConfig
    {
    }
}
