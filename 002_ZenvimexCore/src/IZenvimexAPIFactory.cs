namespace Zenvimex.Core
{
    public partial interface IZenvimexAPIFactory
    {
    }
}
