namespace Zenvimex.Core
{
    public interface IZenvimexAPIFactory
    {
    }
}
