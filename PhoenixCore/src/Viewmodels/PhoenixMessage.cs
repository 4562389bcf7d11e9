namespace Phoenix.Core
{
    public partial class PhoenixMessage
    {
    }
}
