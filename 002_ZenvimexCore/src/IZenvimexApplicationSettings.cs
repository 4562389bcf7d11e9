namespace Zenvimex.Core
{
    public partial interface IZenvimexApplicationSettings
    {
    }
}
