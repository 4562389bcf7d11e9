namespace Phoenix.Core
{
    public partial class DateTimeTextFormatter
    {
    }
}
