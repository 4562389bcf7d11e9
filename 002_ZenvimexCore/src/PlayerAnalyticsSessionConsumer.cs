namespace Zenvimex.Core
{
    public class PlayerAnalyticsSessionConsumer
    {
    }
}
