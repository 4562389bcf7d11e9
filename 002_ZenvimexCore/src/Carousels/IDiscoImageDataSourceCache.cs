namespace Zenvimex.Core.Carousels
{
    public partial interface IDiscoImageDataSourceCache
    {
    }
}
