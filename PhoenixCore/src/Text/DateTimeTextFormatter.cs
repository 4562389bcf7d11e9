namespace Phoenix.Core
{
    public class DateTimeTextFormatter
    {
    }
}
