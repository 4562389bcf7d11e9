namespace Zenvimex.Core
{
    public partial interface IDiscoConsumer
    {
    }
}
