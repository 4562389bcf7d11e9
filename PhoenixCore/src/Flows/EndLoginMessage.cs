namespace Phoenix.Core
{
    public partial class EndLoginMessage
    {
    }
}
