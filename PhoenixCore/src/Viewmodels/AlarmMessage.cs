namespace Phoenix.Core
{
    public class AlarmMessage
    {
    }
}
