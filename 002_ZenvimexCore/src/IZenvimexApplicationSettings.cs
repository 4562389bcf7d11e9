namespace Zenvimex.Core
{
    public interface IZenvimexApplicationSettings
    {
    }
}
