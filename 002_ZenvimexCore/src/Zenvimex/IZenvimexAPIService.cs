namespace Zenvimex
{
    public interface IZenvimexAPIService
    {
    }
}
