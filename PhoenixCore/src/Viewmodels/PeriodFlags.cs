namespace Phoenix.Core
{
    public class PeriodFlags
    {
    }
}
