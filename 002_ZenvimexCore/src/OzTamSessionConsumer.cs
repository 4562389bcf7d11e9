namespace Zenvimex.Core
{
    public class OzTamSessionConsumer
    {
    }
}
