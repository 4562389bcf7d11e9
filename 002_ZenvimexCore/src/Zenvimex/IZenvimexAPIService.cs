namespace Zenvimex
{
    public partial interface IZenvimexAPIService
    {
    }
}
