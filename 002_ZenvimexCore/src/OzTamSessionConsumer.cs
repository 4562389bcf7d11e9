namespace Zenvimex.Core
{
    public partial class OzTamSessionConsumer
    {
    }
}
