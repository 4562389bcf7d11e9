namespace Phoenix.Core
{
    public class DateTimeExtensions
    {
    }
}
