namespace Phoenix.Core
{
    public partial class PeriodFlags
    {
    }
}
