namespace Zenvimex.Core.Carousels
{
    public interface IDiscoImageDataSourceCache
    {
    }
}
