namespace Phoenix.Core
{
    public partial class PlayerType
    {
    }
}
