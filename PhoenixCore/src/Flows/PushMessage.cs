namespace Phoenix.Core
{
    public partial class PushMessage
    {
    }
}
