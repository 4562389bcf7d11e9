namespace Zenvimex.Core
{
    public class DiscoConsumer
    {
    }
}
