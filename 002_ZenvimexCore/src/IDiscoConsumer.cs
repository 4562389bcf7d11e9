namespace Zenvimex.Core
{
    public interface IDiscoConsumer
    {
    }
}
