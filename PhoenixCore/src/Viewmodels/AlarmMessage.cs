namespace Phoenix.Core
{
    public partial class AlarmMessage
    {
    }
}
