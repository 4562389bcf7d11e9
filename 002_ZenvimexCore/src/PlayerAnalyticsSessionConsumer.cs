namespace Zenvimex.Core
{
    public partial class PlayerAnalyticsSessionConsumer
    {
    }
}
