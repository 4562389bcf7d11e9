namespace Zenvimex.Core
{
    public partial class DiscoConsumer
    {
    }
}
