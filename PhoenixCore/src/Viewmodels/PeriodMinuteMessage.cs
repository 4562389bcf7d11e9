namespace Phoenix.Core
{
    public class PeriodMinuteMessage
    {
    }
}
