namespace Phoenix.Core
{
    public partial class DateTimeExtensions
    {
    }
}
