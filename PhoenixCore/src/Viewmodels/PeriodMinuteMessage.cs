namespace Phoenix.Core
{
    public partial class PeriodMinuteMessage
    {
    }
}
